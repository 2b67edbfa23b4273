using System;
using System.Xml.Serialization;

/// <summary>
/// A user's profile (avatar, answers to profile questions), loaded from the server.
/// </summary>
[Serializable]
public class UserProfile
{
	public string UserID;
	public ProfileAvatarInfo AvatarInfo;

	[XmlIgnore]
	public bool pIsReady { get; private set; }
	[XmlIgnore]
	public bool pIsError { get; private set; }

	public static UserProfile LoadUserProfile(string userID)
	{
		throw new NotImplementedException();
	}

	public static ProfileQuestionList GetQuestionList(int categoryID)
	{
		throw new NotImplementedException();
	}

	public string GetDisplayName()
	{
		throw new NotImplementedException();
	}

	public bool IsMember()
	{
		throw new NotImplementedException();
	}

	public ProfileUserAnswer FindQuestionAnswer(int questionID)
	{
		throw new NotImplementedException();
	}

	public void AnswerQuestion(ProfileUserAnswer answer)
	{
		throw new NotImplementedException();
	}
}
