using System;
using UnityEngine;

/// <summary>
/// Runs interactive tutorials and finds and flashes the interface items they point at.
/// </summary>
public static class TutorialManager
{
	public static bool mIgnoreCompletedCheck;

	/// <summary>
	/// A completed tutorial is not started again when inCheckCompleted is set, unless the console's
	/// "Tutorial Completed Check 1" set mIgnoreCompletedCheck.
	/// </summary>
	public static bool StartTutorial(TextAsset inTutorial, string inTutorialName, bool inCheckCompleted, int inStep, GameObject inMsgObject)
	{
		if (inCheckCompleted && !mIgnoreCompletedCheck && ProductData.TutorialComplete(inTutorialName))
		{
			return false;
		}
		throw new NotImplementedException("TutorialManager.StartTutorial: no tutorial text ships and nothing sets UiDashboard._TutorialTextAsset, so there are no steps to run");
	}

	/// <summary>
	/// The interface on the scene object of that name (null when there is none).
	/// </summary>
	public static UiInterface ResolveInterface(string inInterfaceName)
	{
		GameObject go = GameObject.Find(inInterfaceName);
		return (go != null) ? go.GetComponent<UiInterface>() : null;
	}

	/// <summary>
	/// Flashing shows the item highlighted (no art: its selected state) and visible.
	/// </summary>
	public static void UiStartFlashing(ref UiItem inItem)
	{
		inItem.SetVisibility(true);
		inItem.SetState(UiItemState.SELECTED, true);
	}

	public static void UiStopFlashing(ref UiItem inItem)
	{
		inItem.SetState(UiItemState.SELECTED, false);
	}
}
