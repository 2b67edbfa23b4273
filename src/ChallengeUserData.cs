/// <summary>
/// User data of a challenge row in the challenge inbox: fills the row's text (TxtChallenge) with the
/// challenger's name (buddy list, else the server; the no-name text when it has none) and the
/// challenge's message, and tells whether the challenge has time left.
/// </summary>
public class ChallengeUserData : UiItemUserData
{
	public ChallengeInfo _Challenge;
	private string mChallengeText;
	private LocaleString mNoDisplayNameText;
	private bool mIsLoading = false;
	private bool mIsReady = false;

	public ChallengeUserData(ChallengeInfo challenge, string challengeText, AvPhotoManager photoManager, LocaleString noDisplayNameText)
	{
		_Challenge = challenge;
		mChallengeText = challengeText;
		mNoDisplayNameText = noDisplayNameText;
	}

	public void Load()
	{
		if (mIsLoading || mIsReady || _Item == null)
		{
			return;
		}
		if (string.IsNullOrEmpty(mChallengeText))
		{
			UiCycleChallenges inbox = _Item.pInterface.GetComponent<UiCycleChallenges>();
			if (inbox != null)
			{
				mChallengeText = inbox.GetChallengeMessage(_Challenge.ChallengeGameInfo.GameID, _Challenge.ChallengeGameInfo.GameLevelID, _Challenge.Points);
			}
		}

		string userID = _Challenge.UserID.ToString();
		Buddy buddy = BuddyList.pIsReady ? BuddyList.pInstance.GetBuddy(userID) : null;
		if (buddy != null && !string.IsNullOrEmpty(buddy.DisplayName))
		{
			SetName(buddy.DisplayName);
			return;
		}
		mIsLoading = true;
		WsWebService.GetDisplayNameByUserID(userID, ServiceEventHandler, null);
	}

	private void ServiceEventHandler(WsServiceType inType, WsServiceEvent inEvent, float inProgress, object inObject, object inUserData)
	{
		mIsLoading = false;
		string name = (inEvent == WsServiceEvent.COMPLETE) ? (string)inObject : null;
		SetName(string.IsNullOrEmpty(name) ? mNoDisplayNameText.GetLocalizedString() : name);
	}

	private void SetName(string inName)
	{
		mIsReady = true;
		UiItem text = _Item.FindChildItem("TxtChallenge");
		if (text != null)
		{
			text.SetText(inName + " " + mChallengeText);
		}
	}

	/// <summary>
	/// True while the challenge has time left on the server's clock.
	/// </summary>
	public bool UpdateChallengeTimer()
	{
		return _Challenge.ExpirationDate > ServerTime.pCurrentTime;
	}
}
