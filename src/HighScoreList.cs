/*
 * Keeps the ten best scores in one PlayerPrefs string of "score|date" entries joined by ';'.
 * GetHighScores parses that string into ScoreData. AddScore reads the list, inserts the new score
 * in order, trims it and writes it back.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The offline high-score table kept on the device (PlayerPrefs "OfflineHighScores"): the ten best
/// scores, best first, each with the date it was made.
/// </summary>
public class HighScoreList
{
	private const string PREF_KEY = "OfflineHighScores";
	private const int MAX_SCORES = 10;

	public ScoreData[] HighScoreData;

	public class ScoreData
	{
		public int HighScore;
		public string Date;
	}

	public static HighScoreList GetHighScores()
	{
		List<ScoreData> scores = new List<ScoreData>();
		foreach (string entry in PlayerPrefs.GetString(PREF_KEY, string.Empty).Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
		{
			string[] parts = entry.Split('|');
			scores.Add(new ScoreData { HighScore = int.Parse(parts[0]), Date = parts[1] });
		}
		HighScoreList list = new HighScoreList();
		list.HighScoreData = scores.ToArray();
		return list;
	}

	public static void AddScore(int inScore)
	{
		List<ScoreData> scores = new List<ScoreData>(GetHighScores().HighScoreData);
		// This finds the first lower score, so a tie goes after the existing equal scores, and -1
		// means the score goes at the end. For [900,500], adding 700 gives index 1, and adding 500
		// appends.
		int index = scores.FindIndex(s => s.HighScore < inScore);
		scores.Insert(index < 0 ? scores.Count : index, new ScoreData { HighScore = inScore, Date = DateTime.Now.ToString("MM/dd/yyyy") });
		if (scores.Count > MAX_SCORES)
		{
			// A score lower than a full table's ten is inserted and then dropped here.
			scores.RemoveRange(MAX_SCORES, scores.Count - MAX_SCORES);
		}
		PlayerPrefs.SetString(PREF_KEY, string.Join(";", scores.ConvertAll(s => s.HighScore + "|" + s.Date).ToArray()));
		PlayerPrefs.Save();
		UtDebug.Log("HighScoreList: added " + inScore);
	}
}
