using System;

/// <summary>
/// A profile question as the server sends it.
/// </summary>
[Serializable]
public class ProfileQuestion
{
	public int ID;
	public string DisplayText;
	public string ImageURL;
	public ProfileAnswer[] Answers;

	public ProfileAnswer GetAnswer(int answerID)
	{
		return Array.Find(Answers, a => a.ID == answerID);
	}
}
