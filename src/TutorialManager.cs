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
		throw new NotImplementedException("TutorialManager.StartTutorial: running a tutorial (later job)");
	}

	public static UiInterface ResolveInterface(string inInterfaceName)
	{
		throw new NotImplementedException();
	}

	public static void UiStartFlashing(ref UiItem inItem)
	{
		throw new NotImplementedException();
	}

	public static void UiStopFlashing(ref UiItem inItem)
	{
		throw new NotImplementedException();
	}
}
