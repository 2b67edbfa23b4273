using System;
using System.Xml.Serialization;

/// <summary>
/// A score challenge sent by another player (UserID), as the server sends it.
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

	[XmlIgnore]
	public static ChallengeInfo pActiveChallenge = null;

	/// <summary>
	/// Prepares the challenge data of the logged-in player. With no player logged in (the title
	/// screen before a login) there is nothing to prepare.
	/// </summary>
	public static void Init()
	{
		if (UserInfo.pInstance == null)
		{
			return;
		}
		throw new NotImplementedException();
	}

	public static ChallengeResultState CheckForChallengeCompletion(int gameID, int gameLevelID, int difficulty, int score, ChallengeType type)
	{
		throw new NotImplementedException();
	}

	public static string GetGameTitle(int gameID)
	{
		throw new NotImplementedException();
	}

	public static string GetSceneName(int gameID)
	{
		throw new NotImplementedException();
	}

	public ChallengeState GetState()
	{
		throw new NotImplementedException();
	}
}
