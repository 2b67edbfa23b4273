using System;

/// <summary>
/// The offline high-score table kept on the device.
/// </summary>
public class HighScoreList
{
	public ScoreData[] HighScoreData;

	public class ScoreData
	{
		public int HighScore;
		public string Date;
	}

	public static HighScoreList GetHighScores()
	{
		throw new NotImplementedException();
	}

	public static void AddScore(int inScore)
	{
		throw new NotImplementedException();
	}
}
