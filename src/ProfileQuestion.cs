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

	public ProfileAnswer GetAnswer(int answerID)
	{
		throw new NotImplementedException();
	}
}
