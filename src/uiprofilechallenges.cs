/*
 * Lists the local user's active challenges in a menu and counts down the time left on each.
 * OnOpenUI asks the web service for challenges only when the profile shown belongs to the local
 * user. GetActiveChallengesEventHandler stores the result, and PopulateMenu rebuilds the menu from
 * it, dropping expired challenges and further challenges from a user already listed. Update
 * rewrites the countdown text of the visible page each frame and rebuilds the menu when a timer
 * fails. Clicking an entry loads a separate challenges interface from an asset bundle and hands it
 * the clicked user ID. Initialize must run first, because it finds the menu and count text and
 * caches the localized unit strings.
 */
using UnityEngine;
using System.Collections.Generic;

public class UiProfileChallenges : UiInterface
{
	public LocaleString _ChallengeText;
	public LocaleString _DaysLeftText;
	public LocaleString _HoursLeftText;
	public LocaleString _MinutesLeftText;
	public LocaleString _SecondsLeftText;
	public LocaleString _OneSecondLeftText;
	private string mDaysLeftText;
	private string mHoursLeftText;
	private string mMinutesLeftText;
	private string mSecondsLeftText;

	/// <summary>
	/// ProcessClicked splits this on '/': the first two parts form the bundle path and the third is
	/// the asset name, so it needs at least three parts.
	/// </summary>
	public string _UiChallengesURL = "RS_DATA/PfUiChallengesMB.unity3d/PfUiChallengesMB";

	private UiProfileChallengesMenu mMenu = null;
	private UiItem mTxtChallengeCount = null;
	private List<ChallengeInfo> mChallenges = new List<ChallengeInfo>();
	protected AvPhotoManager mPhotoManager = null;
	/// <summary>
	/// Set in ProcessClicked and read later in the asynchronous LoadChallengesDB callback.
	/// </summary>
	private string mSelectedUserID;

	public string pDaysLeftText
	{
		get { return mDaysLeftText; }
	}

	public string pHoursLeftText
	{
		get { return mHoursLeftText; }
	}

	public string pMinutesLeftText
	{
		get { return mMinutesLeftText; }
	}

	public string pSecondsLeftText
	{
		get { return mSecondsLeftText; }
	}

	public List<ChallengeInfo> pChallenges
	{
		get { return mChallenges; }
		set { mChallenges = value; }
	}

	/// <summary>
	/// Only the days, hours, minutes and seconds texts are cached here; _OneSecondLeftText is
	/// looked up again every time it is shown.
	/// </summary>
	public override void Initialize()
	{	
		base.Initialize();
		mMenu = gameObject.GetComponent<UiProfileChallengesMenu>();
		mTxtChallengeCount = FindItem("TxtChallengeCount");
		mTxtChallengeCount.SetText("0");
		mDaysLeftText = _DaysLeftText.GetLocalizedString();
		mHoursLeftText = _HoursLeftText.GetLocalizedString();
		mMinutesLeftText = _MinutesLeftText.GetLocalizedString();
		mSecondsLeftText = _SecondsLeftText.GetLocalizedString();
	}

	public void GetActiveChallengesEventHandler(WsServiceType inType, WsServiceEvent inEvent, float inProgress, object inObject, object inUserData)
	{
		// The result is cast to ChallengeInfo[]. A null result leaves the previous list and menu
		// as they were.
		if (inEvent == WsServiceEvent.COMPLETE)
		{
			if (inObject != null)
			{		
				mChallenges = new List<ChallengeInfo>((ChallengeInfo[])inObject);
				PopulateMenu();
			}
		}
		else if (inEvent == WsServiceEvent.ERROR)
		{
			Debug.LogError("Error!!! while getting active challenges");
		}
	}

	public virtual void PopulateMenu()
	{
		// The current scroll position is saved so that it can be restored after the items are
		// cleared and rebuilt.
		int topItemIdx = 0;
		if (mMenu.GetNumItems() > 0)
		{
			topItemIdx = mMenu.GetTopItemIdx();
		}
		mMenu.ClearItems();

		// Only the first unexpired challenge per user, in list order, is added. For example, with
		// user 5's challenges A (expired), B and C (both live), only B is shown, because A never
		// enters uids.
		List<string> uids = new List<string>();
		foreach (ChallengeInfo challenge in mChallenges)
		{
			string userId = challenge.UserID.ToString();
			if (!uids.Contains(userId))
			{
				if(challenge.ExpirationDate > ServerTime.pCurrentTime)
				{
					AddChallenge(challenge);
					uids.Add(userId);
				}
			}
		}

		int count = mMenu.GetNumItems();
		if (count > 0)
		{
			// The top index is clamped so that the last page stays full. With 7 items, 5 per page
			// and an old top of 4, 4+5>7 gives a top of 2. With 3 items, 3-5=-2 becomes 0.
			if (topItemIdx + mMenu.GetNumItemsPerPage() > count)
			{
				topItemIdx = count - mMenu.GetNumItemsPerPage();
				topItemIdx = topItemIdx < 0 ? 0 : topItemIdx;
			}

			mMenu.SetTopItemIdx(topItemIdx < count ? topItemIdx : count-1);
		}
		UpdateChallengeCount();
	}

	public void AddChallenge(ChallengeInfo challenge)
	{
		// Each entry is a copy of the MenuTemplate item. Its user data gets the localized
		// challenge text, the photo manager and the names of the child items for the challenge
		// text and the time.
		UiItem newItem = DuplicateItem("MenuTemplate");
		newItem.SetVisibility(true);

		mMenu.AddItem(newItem);

		UiProfileChallengesData userData = new UiProfileChallengesData(challenge, newItem, _ChallengeText.GetLocalizedString(), mPhotoManager, 
																	   "TxtChallenge", 
																	   "TxtChallengeTime");
		newItem.SetUserData(userData);
	}

	public void OnOpenUI(string uid)
	{
		// The component is enabled, and the request sent, only when uid is the local user's ID.
		enabled = UserInfo.pInstance.UserID.Equals(uid);
		
		if (enabled)
		{
			WsWebService.GetActiveChallenges(GetActiveChallengesEventHandler, null);
		}
	}

	public void OnSetVisibility(bool t)
	{
		SetVisibility(t);
	}

	public virtual void EnableEdit(bool t)
	{
		SetInteractive(t);
	}

	public override void Update()
	{
		base.Update();
		if (mMenu != null)
		{
			if (mMenu.GetNumItems() > 0)
			{
				int topIdx = mMenu.GetTopItemIdx();
				bool refresh = false;
				// Only the items on the visible page are updated. Missing data, or a false result
				// from UpdateChallengeTimer, marks the menu for a rebuild after the loop.
				for (int i = topIdx; i < (topIdx + mMenu.GetNumItemsPerPage()) && i < mMenu.GetNumItems(); ++i)
				{
					UiItem currentItem = mMenu.FindItemAt(i);
					UiProfileChallengesData uData = (UiProfileChallengesData)currentItem.GetUserData();
					if(uData == null || !(uData.UpdateChallengeTimer()))
					{
						refresh = true;
					}
					else 
					{
						// The first threshold that fits picks the unit. _SecondsLeft=45 shows "45"
						// with the seconds text. _SecondsLeft=3600 with _MinutesLeft=60 shows
						// minutes. _MinutesLeft=61 with _HoursLeft=2 shows hours.
						if(uData._SecondsLeft <= 60)
						{
							if(uData._SecondsLeft == 1)
							{
								uData.DisplayTime(""+uData._SecondsLeft + " " + _OneSecondLeftText.GetLocalizedString());
							}
							else
							{
								uData.DisplayTime(""+uData._SecondsLeft + " " + mSecondsLeftText);
							}
						}
						else if(uData._MinutesLeft <= 60)
						{
							uData.DisplayTime(""+uData._MinutesLeft + " " + mMinutesLeftText);
						}
						else if(uData._HoursLeft  <= 24)
						{
							uData.DisplayTime(""+uData._HoursLeft + " " + mHoursLeftText);
						}
						else
						{
							uData.DisplayTime(""+uData._DaysLeft + " " + mDaysLeftText);
						}
					}
				}
				if(refresh)
				{
					PopulateMenu();
				}
			}
		}
	}

	public void UpdateChallengeCount()
	{
		if(mMenu != null)
		{
			// Shows "0" when there is no menu.
			mTxtChallengeCount.SetText(mMenu.GetNumItems().ToString());
		}
		else
		{
			mTxtChallengeCount.SetText("0");
		}
	}

	public void OnChallengeSelected(int idx)
	{
		// Only -1 is handled here. The menu sends it when the selected item is being removed, and
		// the selection is cleared.
		if (idx == -1)
		{
			mMenu.SetSelectedItem(null);
		}
	}
	
	public override void ProcessClicked(UiItem item)
	{
		base.ProcessClicked(item);
		// Get the challenged user id and load the challenges ui
		UiProfileChallengesData challengeData = (UiProfileChallengesData)item.GetUserData();
		if(challengeData != null && challengeData._Challenge != null)
		{
			mSelectedUserID   = challengeData._Challenge.UserID.ToString();
			string[] urlParts = _UiChallengesURL.Split(new char[]{'/'});
			// The loading cursor stays until LoadChallengesDB sets the arrow again on completion
			// or error.
			UiCursorManager.SetDefaultCursor("Loading", true);
			RsResourceManager.LoadAssetFromBundle(urlParts[0] + "/" + urlParts[1],
												  urlParts[2],
												  LoadChallengesDB,
												  typeof(GameObject));
		}
	}

	/// <summary>
	/// On completion this instantiates the loaded prefab and passes this interface and the stored
	/// user ID to its UiChallenges component. On error it calls SetDisabled(false). Both paths
	/// restore the arrow cursor.
	/// </summary>
	public void LoadChallengesDB(string inURL, RsResourceLoadEvent inEvent, float inProgress, object inObject)
	{
		if (inEvent == RsResourceLoadEvent.COMPLETE)
		{
			if (inObject != null)
			{
				GameObject go = (GameObject)GameObject.Instantiate((GameObject)inObject);
				UiChallenges uiChallenges =  go.GetComponent<UiChallenges>();
				if(uiChallenges != null)
				{
					uiChallenges.DisplayUserChallenges(this, mSelectedUserID);			
				}
			}
			UiCursorManager.SetDefaultCursor("Arrow", true);
		}
		else if (inEvent == RsResourceLoadEvent.ERROR)
		{
			SetDisabled(false);
			UiCursorManager.SetDefaultCursor("Arrow", true);
		}
	}

	/// <summary>
	/// Lists every unexpired challenge of one user, with no per-user dedup, scroll restore or count
	/// update. mChallenges is not changed, so a rebuild triggered by Update lists all users again.
	/// </summary>
	public void DisplayUserChallenges(ChallengeInfo[] inChallenges, string inUserID)
	{
		mMenu.ClearItems();
		foreach (ChallengeInfo challenge in inChallenges)
		{
			if(challenge.UserID.ToString() == inUserID
			   && challenge.ExpirationDate > ServerTime.pCurrentTime)
			{
				AddChallenge(challenge);
				
			}
		}
	}
}
