using System;
using UnityEngine;

/// <summary>
/// Runs interactive tutorials and finds and flashes the interface items they point at.
/// </summary>
public static class TutorialManager
{
	public static bool mIgnoreCompletedCheck;

	public static bool StartTutorial(TextAsset inTutorial, string inTutorialName, bool inCheckCompleted, int inStep, GameObject inMsgObject)
	{
		throw new NotImplementedException();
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
