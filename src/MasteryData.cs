/*
 * Keeps mastered lessons as "activity:lesson" strings joined by commas under one PlayerPrefs key.
 * AddLesson loads them on first use.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The lessons the player has mastered ("activity:lesson" entries), kept in PlayerPrefs.
/// </summary>
public static class MasteryData
{
	private const string PREFS_KEY = "MasteredLessons";

	private static List<string> mLessons = null;

	public static void Init()
	{
		mLessons = new List<string>();
		string saved = PlayerPrefs.GetString(PREFS_KEY, string.Empty);
		// An empty saved string is skipped, since splitting it would add one empty entry.
		if (saved.Length > 0)
		{
			mLessons.AddRange(saved.Split(','));
		}
	}

	public static void AddLesson(int inActivityID, int inLessonID)
	{
		if (mLessons == null)
		{
			Init();
		}
		string entry = inActivityID + ":" + inLessonID;
		// Activity 3, lesson 7 gives "3:7". A repeated entry is skipped and nothing is written.
		if (!mLessons.Contains(entry))
		{
			mLessons.Add(entry);
			PlayerPrefs.SetString(PREFS_KEY, string.Join(",", mLessons.ToArray()));
		}
	}
}
