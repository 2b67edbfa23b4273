using System;

/// <summary>
/// A user's answer to a profile question.
/// </summary>
[Serializable]
public class ProfileUserAnswer
{
	public int QuestionID;
	public int AnswerID;

	public ProfileUserAnswer()
	{
	}

	public ProfileUserAnswer(int questionID, int answerID)
	{
		QuestionID = questionID;
		AnswerID = answerID;
	}
}
