using System;
using System.Collections.Generic;
using System.Xml.Linq;
using System.Xml.Serialization;

/// <summary>
/// A score challenge sent by another player (UserID), as the server sends it: beat Points in the
/// game, lesson level and difficulty of ChallengeGameInfo before ExpirationDate.
/// pActiveChallenge is the challenge being played; it stays null until one is accepted.
/// </summary>
[Serializable]
public class ChallengeInfo
{
	public int ChallengeID;
	public Guid UserID;
	public ChallengeGameInfo ChallengeGameInfo;
	public int Points;
	public DateTime ExpirationDate;
	public ChallengeState ChallengeState;

	[XmlIgnore]
	public static ChallengeInfo pActiveChallenge = null;

	// Game ID -> { title, scene name }, from RS_CONTENT/ChallengeGames.xml.
	private static Dictionary<int, string[]> mGames = null;

	/// <summary>
	/// Reads the games a challenge can name (their titles and scenes), once.
	/// </summary>
	public static void Init()
	{
		if (mGames != null)
		{
			return;
		}
		mGames = new Dictionary<int, string[]>();
		string xml = RsResourceManager.ReadContent("RS_CONTENT/ChallengeGames.xml");
		if (xml == null)
		{
			return;
		}
		foreach (XElement game in XDocument.Parse(xml).Root.Elements("Game"))
		{
			mGames[(int)game.Attribute("ID")] = new string[] { (string)game.Attribute("Title"), (string)game.Attribute("Scene") };
		}
	}

	/// <summary>
	/// Called when a game ends: if the active challenge is of this game, level and difficulty, the
	/// score wins it when above the challenge's points, else loses it; the server is told the score
	/// and the challenge is no longer active. Any other game: NONE.
	/// </summary>
	public static ChallengeResultState CheckForChallengeCompletion(int gameID, int gameLevelID, int difficulty, int score, ChallengeType type)
	{
		ChallengeInfo challenge = pActiveChallenge;
		if (challenge == null || challenge.ChallengeGameInfo.GameID != gameID || challenge.ChallengeGameInfo.GameLevelID != gameLevelID
			|| challenge.ChallengeGameInfo.GameDifficultyID != difficulty)
		{
			return ChallengeResultState.NONE;
		}
		pActiveChallenge = null;
		WsWebService.AcceptChallenge(challenge.ChallengeID, score, null, null);
		UtDebug.Log("Challenge " + challenge.ChallengeID + ": " + score + " against " + challenge.Points);
		return (score > challenge.Points) ? ChallengeResultState.WIN : ChallengeResultState.FAIL;
	}

	public static string GetGameTitle(int gameID)
	{
		Init();
		return mGames.ContainsKey(gameID) ? mGames[gameID][0] : string.Empty;
	}

	public static string GetSceneName(int gameID)
	{
		Init();
		return mGames.ContainsKey(gameID) ? mGames[gameID][1] : null;
	}

	public ChallengeState GetState()
	{
		return ChallengeState;
	}
}
