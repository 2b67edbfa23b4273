using System;
using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// A user's profile (avatar, answers to profile questions), loaded from the server.
/// </summary>
[Serializable]
public class UserProfile
{
	public string UserID;
	public string DisplayName;
	public bool Member;
	public ProfileAvatarInfo AvatarInfo;
	public ProfileUserAnswer[] Answers;

	[XmlIgnore]
	public bool pIsReady { get; private set; }
	[XmlIgnore]
	public bool pIsError { get; private set; }

	// The question lists the profile panels read (category 1: gender, country, mood, favourites; 3: groups).
	private static readonly int[] mCategories = { 1, 3 };
	private static Dictionary<int, ProfileQuestionList> mQuestionLists = new Dictionary<int, ProfileQuestionList>();

	private int mPending;

	/// <summary>
	/// Returns at once; pIsReady (or pIsError) is set when the profile and the question lists are in.
	/// </summary>
	public static UserProfile LoadUserProfile(string userID)
	{
		UserProfile profile = new UserProfile();
		profile.UserID = userID;
		profile.mPending = 1;
		WsWebService.GetUserProfile(userID, profile.ServiceEventHandler, null);
		foreach (int category in mCategories)
		{
			if (!mQuestionLists.ContainsKey(category))
			{
				profile.mPending++;
				WsWebService.GetQuestionList(category, profile.ServiceEventHandler, category);
			}
		}
		return profile;
	}

	/// <summary>
	/// The questions of a category once a profile has loaded them (null before).
	/// </summary>
	public static ProfileQuestionList GetQuestionList(int categoryID)
	{
		ProfileQuestionList list;
		mQuestionLists.TryGetValue(categoryID, out list);
		return list;
	}

	private void ServiceEventHandler(WsServiceType inType, WsServiceEvent inEvent, float inProgress, object inObject, object inUserData)
	{
		if (inEvent == WsServiceEvent.ERROR || inObject == null)
		{
			pIsError = true;
			return;
		}
		if (inType == WsServiceType.GET_USER_PROFILE)
		{
			UserProfile data = (UserProfile)inObject;
			DisplayName = data.DisplayName;
			Member = data.Member;
			AvatarInfo = data.AvatarInfo;
			Answers = data.Answers ?? new ProfileUserAnswer[0];
		}
		else if (inType == WsServiceType.GET_QUESTION_LIST)
		{
			mQuestionLists[(int)inUserData] = (ProfileQuestionList)inObject;
		}
		pIsReady = (--mPending == 0);
	}

	public string GetDisplayName()
	{
		return DisplayName;
	}

	public bool IsMember()
	{
		return Member;
	}

	public ProfileUserAnswer FindQuestionAnswer(int questionID)
	{
		return Array.Find(Answers, a => a.QuestionID == questionID);
	}

	/// <summary>
	/// Keeps the answer here and sends it to the server (only the owner's answers are taken there).
	/// </summary>
	public void AnswerQuestion(ProfileUserAnswer answer)
	{
		List<ProfileUserAnswer> answers = new List<ProfileUserAnswer>(Answers);
		answers.RemoveAll(a => a.QuestionID == answer.QuestionID);
		answers.Add(answer);
		Answers = answers.ToArray();
		WsWebService.SetProfileAnswer(answer.QuestionID, answer.AnswerID, null, null);
	}
}
