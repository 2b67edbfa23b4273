using System.Collections.Generic;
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
/// Online high scores: the current game's settings and score, and the high-score menu (Resources
/// "PfUiHighScores": UiHighScores, with UiChallengeEnd on the same object). TOP_10 right after a game
/// (its "highscore" game data set) sends the score to the server first; MyScores lists the user's
/// own scores; the other pages list the top 10.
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

	private static string mModuleName = string.Empty;
	private static int mDifficulty;
	private static int mLevelID;
	private static Dictionary<string, string> mGameData = new Dictionary<string, string>();

	public static void SetCurrentGameSettings(string inModuleName, int inModuleID, bool inLevelsOneBased, int inDifficulty, int inLevelID)
	{
		mModuleName = inModuleName;
		mDifficulty = inDifficulty;
		mLevelID = inLevelsOneBased ? inLevelID - 1 : inLevelID;
		mGameData.Clear();
	}

	public static void AddGameData(string inKey, string inValue)
	{
		mGameData[inKey] = inValue;
	}

	public static void LaunchHighScoresMenu(global::eLaunchPage inPage, GameObject inCaller)
	{
		mHighScoresInterface = (GameObject)Object.Instantiate(RsResourceManager.LoadAssetFromResources("PfUiHighScores"));
		string score = null;
		if (inPage == global::eLaunchPage.TOP_10 && mGameData.TryGetValue("highscore", out score))
		{
			mGameData.Remove("highscore");
		}
		mHighScoresInterface.GetComponent<UiHighScores>().Launch(inCaller, mModuleName, inPage == global::eLaunchPage.MyScores,
			score, mLevelID, mDifficulty);
	}

	public static void LaunchHighScoresMenu(eLaunchPage inPage, GameObject inCaller)
	{
		LaunchHighScoresMenu(global::eLaunchPage.TOP_10, inCaller);
	}
}
