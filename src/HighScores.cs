using System;
using UnityEngine;

/// <summary>
/// Page the high-score menu opens on.
/// </summary>
public enum eLaunchPage
{
	TOP_10,
	MyScores,
	TITLE_DB,
	LAUNCH_CUSTOM_GAME_SCORE
}

/// <summary>
/// Online high scores: the current game's settings and score, and the high-score menu.
/// </summary>
public static class HighScores
{
	/// <summary>
	/// Pages named by the social hub (HighScores.eLaunchPage); the other callers use the global
	/// eLaunchPage.
	/// </summary>
	public enum eLaunchPage
	{
		eHighScores
	}

	public static GameObject mHighScoresInterface;

	public static void SetCurrentGameSettings(string inModuleName, int inModuleID, bool inLevelsOneBased, int inDifficulty, int inLevelID)
	{
		throw new NotImplementedException();
	}

	public static void AddGameData(string inKey, string inValue)
	{
		throw new NotImplementedException();
	}

	public static void LaunchHighScoresMenu(global::eLaunchPage inPage, GameObject inCaller)
	{
		throw new NotImplementedException();
	}

	public static void LaunchHighScoresMenu(eLaunchPage inPage, GameObject inCaller)
	{
		throw new NotImplementedException();
	}
}
