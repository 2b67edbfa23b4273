using System;

/// <summary>
/// User data of a challenge row in the challenge inbox.
/// </summary>
public class ChallengeUserData : UiItemUserData
{
	public ChallengeInfo _Challenge;
	private string mChallengeText;
	private AvPhotoManager mPhotoManager;
	private LocaleString mNoDisplayNameText;

	public ChallengeUserData(ChallengeInfo challenge, string challengeText, AvPhotoManager photoManager, LocaleString noDisplayNameText)
	{
		_Challenge = challenge;
		mChallengeText = challengeText;
		mPhotoManager = photoManager;
		mNoDisplayNameText = noDisplayNameText;
	}

	public void Load()
	{
		throw new NotImplementedException();
	}

	public bool UpdateChallengeTimer()
	{
		throw new NotImplementedException();
	}
}
