using UnityEngine;

public class UiDashboardFriendsStatusMenu : UiMenu
{
    public string _TemplateName = "FriendsTemplate";
    public string _DateTimeFormat = "MMM dd, yyyy hh:mm tt";
    public Gibberish _Gibberish;
    public LocaleString _GibberishToolTipText;

	/// <summary>
	/// The menu fills once both the buddy list and statuses are ready.
	/// </summary>
	private bool mPopulateData;
	private bool mBuddyListReady;
	private bool mBuddyStatusReady;
	private UiDashboardFriendsStatus mFriendUI = null;

    public override void Initialize(UiInterface parentInt)
    {
        base.Initialize(parentInt);
		mFriendUI = (UiDashboardFriendsStatus)parentInt;
		mBuddyListReady = false;
		mBuddyStatusReady = false;
    }

	public void OnOpenUI(string uid)
	{

		mPopulateData = true;
		Disable();
	}

	/// <summary>
	/// inUserData is the row passed to TakePhotoUI; the icon becomes clickable only once its photo
	/// arrives.
	/// </summary>
	public void ProfileAvPhotoCallback(Texture tex, System.Object inUserData)
	{
		UiItem item = (UiItem)inUserData;
		UiItem iconButton = item.FindChildItem("FriendsIcon");
		iconButton.SetTexture((Texture2D)tex);
		iconButton.SetInteractive(true);
		iconButton.SetName("FriendsIcon");
	}

	public override void ProcessClicked(UiItem item)
	{
		base.ProcessClicked(item);

		if (item != null)
		{
			string name = item.GetName();
			if (name.Equals("FriendsIcon") || name.Equals("TxtFriendName"))
			{
				// Row user data is BuddyItemUserData set in SetBuddies; the dashboard closes
				// before the profile opens.
				BuddyItemUserData data = (BuddyItemUserData)item.GetParentItem().GetUserData();
				if (data != null)
				{
					UiDashboard.pInstance.CloseUI();
					UiProfile.ShowProfile(data._Data.UserID);
				}
				else
				{
                    UnityEngine.Debug.LogError("UiDashboardFriendsStatusMenu : GetUserData() returned null ");
				}
			}
		}
		else
		{
            UnityEngine.Debug.LogError("UiDashboardFriendsStatusMenu : item == null");
		}
	}


	public override void LoadItem(UiItem item)
	{
		BuddyItemUserData data = (BuddyItemUserData)item.GetUserData();
		if (data != null)
		{
			// pLoaded stops a photo being requested again when the row reloads.
			if (!data.pLoaded)
			{
				// dont worry about setting anything to center reg , duplicate does that
				data.pLoaded = true;
				// set up photo icon
				UiItem photoIcon = item.FindChildItem("FriendsIcon");
				photoIcon.SetInteractive(false);
				AvatarPhotoUserData photoUserData = new AvatarPhotoUserData();
				photoUserData._UserID = data._Data.UserID;
				photoIcon.SetUserData(photoUserData);			// item mat need info to bring up builder
				mFriendUI.pPhotoMgr.TakePhotoUI(data._Data.UserID, ProfileAvPhotoCallback, item );
			}
		}
	}

	//------------------- call backs for notifyers ----------------------
	public void AddBuddies()
	{
		// AddBuddies and AddBuddyStatus may come in either order; the list is built only after
		// both.
		mBuddyListReady = true;
		if (mBuddyListReady && mBuddyStatusReady)
		{
			SetBuddies();
		}
	}

	public void AddBuddyStatus()
	{
		mBuddyStatusReady = true;
		if (mBuddyListReady && mBuddyStatusReady)
		{
			SetBuddies();
		}
	}

	private void SetBuddies()
	{
		// get template from the dashboard
		UiItem temp = mParentInterface.FindItem(_TemplateName);

		// remove all items from de menu ie un-load textures
		ClearItems();

		// load up the accepeted frinds in the buddy list
		foreach (BuddyStatusMessage bs in BuddyList.pStatusMessages)
		{
			if (bs.Buddy.Status == BuddyStatus.ACCEPTED)
			{
				UiItem friend = DuplicateItem(temp);		// we are ready for a callback
				AddItem(friend);
				friend.SetVisibility(true);
				friend.SetName("OpenBuddies");

				// fill out the text and the photo
				UiItem friendsText = friend.FindChildItem("TxtFriendName");
				friendsText.SetText(bs.Buddy.DisplayName);

				// go and get the text for the buddy
				friendsText = friend.FindChildItem("TxtFriendStatus");
				// Phrase-level posts show gibberish to players without open chat.
				if (bs.StatusMessage.MessageLevel == MessageLevel.PHRASE && !UserInfo.pOpenChat)
				{
					friendsText.SetText(_Gibberish.Get());		// fun with language ( its like this) 

					// make sure there is a tool tip that explains gibberish to the user.
					string toolTip = StringTable.GetStringData(_GibberishToolTipText._ID, _GibberishToolTipText._Text);
					if (!string.IsNullOrEmpty(toolTip))
					{
						friendsText.SetInteractive(true);
						friendsText.SetToolTipText(toolTip);
					}
				}
				else if (bs.StatusMessage.MessageLevel == MessageLevel.ID)
				{
					// ID-level posts hold a phrase ID, looked up through the profile status panel,
					// which must exist.
					string localize = UiProfileStatus.pInstance._StatusPost.GetPhrase(bs.StatusMessage.Content);
					friendsText.SetText(localize);
				}
				else
				{
					friendsText.SetText(bs.StatusMessage.Content);
				}

				// set the data of the messages
				friendsText = friend.FindChildItem("TxtFriendDate");
				// Create times are converted to local time before formatting.
				System.DateTime d = System.TimeZone.CurrentTimeZone.ToLocalTime(bs.StatusMessage.CreateTime);
				friendsText.SetText(d.ToString(_DateTimeFormat));

				// set up the user data for loading and the msg board
				BuddyItemUserData data = new BuddyItemUserData();
				data._Data = bs.Buddy;
				data.pLoaded = false;
				friend.SetUserData(data);

			}
		}
	}
   public override void Update()
   {
	   base.Update();
	   if (mPopulateData && BuddyList.pIsReady && BuddyList.pIsStatusReady)
	   {
		   mPopulateData = false;
		   Enable();
		   SetBuddies();
	   }
   }
}
