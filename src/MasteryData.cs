using System;

/// <summary>
/// The lessons the player has mastered.
/// </summary>
public static class MasteryData
{
	public static void Init()
	{
		throw new NotImplementedException();
	}

	public static void AddLesson(int inActivityID, int inLessonID)
	{
		throw new NotImplementedException();
	}
}
