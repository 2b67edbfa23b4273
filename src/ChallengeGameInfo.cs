using System;

/// <summary>
/// The game, lesson level and difficulty a challenge is played in.
/// </summary>
[Serializable]
public class ChallengeGameInfo
{
	public int GameID;
	public int GameLevelID;
	public int? GameDifficultyID;
}
