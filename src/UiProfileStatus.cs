/*
 * Runs a drop-down status panel for one user's profile. OnOpenUI loads that user's UserStatus.
 * SetMessages treats element 0 as the current status, showing it in the post box when the viewer
 * wrote it and as read-only text otherwise, and sends the rest to the small and big reply menus.
 * OnPostMessage sends either a new status or a reply to mMessageID and remembers the text and the
 * posting widget, so PostEventHandler can update the menus and report achievements when the result
 * arrives. CreateStatusMessageItem builds the message items for both menus, and ShowStatusReply
 * does nothing until ProfileDataReady has run.
 */
using UnityEngine;

/// <summary>
/// The menus' LoadItem attaches this to a message's photo and name children, and ProcessClicked
/// reads _UserID from it to open that user's profile.
/// </summary>
public class AvatarPhotoUserData : UiItemUserData
{
	public string _UserID;
}

public class UiProfileStatus : UiDropDown
{
	public UiUserStatusPost	_StatusPost;
	public UiUserStatusPost	_StatusReply;
	public LocaleString	_TitleMineText;
	public LocaleString	_TitleOthersText;
	public LocaleString	_GibberishToolTipText;

	public UserStatus mUserStatus;
	/// <summary>
	/// UiProfileStatusSubMenu.Update reads mMsgs, but nothing in this class assigns it.
	/// </summary>
	public Message[] mMsgs;
	UiProfileStatusMenu mMenuSmall;
	UiProfileStatusSubMenu mMenuBig;
	[System.NonSerialized]
	public AvPhotoManager pPhotoMgr;
	GameObject mParentObject;
	UiItem mTxtCurrentStatus;
	bool mIsDataReady;
	/// <summary>
	/// This holds the ID of the current status message (element 0), which every reply targets.
	/// </summary>
	int mMessageID;

	public string _DateTimeFormat = "MMM dd, yyyy hh:mm tt";
	public int _SocialSelfStatusUpdateAchievementID = 107;
	public int _SocialBuddyStatusReplyAchievementID = 108;
	/// <summary>
	/// OnPostMessage sets these and PostEventHandler reads them; a second post before the result
	/// arrives overwrites them.
	/// </summary>
	string mPostingText = string.Empty;
	UiUserStatusPost mPostingUI = null;

    public static UiProfileStatus pInstance
    {
        get
        {
            return mInstance;
        }
    }
	
	public void OnSetVisibility(bool t)
	{
		SetVisibility(t);
	}

	public override void Initialize()
	{
		mIsDataReady = false;
		// The instance is published before base.Initialize runs, and the two menu components are
		// looked up afterwards.
		mInstance = this;
		base.Initialize();
        mMenuSmall = gameObject.GetComponent<UiProfileStatusMenu>();
        mMenuBig = gameObject.GetComponent<UiProfileStatusSubMenu>();
		// The panel starts disabled. OnOpenUI clears _Disabled and SetMessages calls Enable.
		Disable();
		pPhotoMgr = AvPhotoManager.Init("PfMessagePhotoMgr");
		// ProcessClicked sends "CloseUI" to this parent before opening another profile.
		mParentObject = this.transform.parent.gameObject;
		mTxtCurrentStatus = FindItem("TxtCurrentStatus");
	}
	public void ShowCurrentStatus(bool isShow, string text)
	{
		mTxtCurrentStatus.SetVisibility(isShow);
		mTxtCurrentStatus.SetText(text);
		mTxtCurrentStatus.SetInteractive(false);
	}
	
	public override void OpenDropDown()
	{
		base.OpenDropDown();
		// While the drop-down is open it is exclusive and the rest of the UI is masked;
		// CloseDropDown clears this.
		UiInterface.SetExclusive(this, _MaskColor);
	}
	
	public override void CloseDropDown()
	{
		base.CloseDropDown();
		UiInterface.SetExclusive(null, (Texture2D)null);
	}
	
	public override void ProcessDropDownSelection(UiItem item)
	{
	}
	
	public void EnableEdit(bool t)
	{
		UiItem title = FindItem("StatusTitle");
		if (t)
		{
			title.SetTextByID(_TitleMineText._ID, _TitleMineText._Text);
		}
		else
		{
			title.SetTextByID(_TitleOthersText._ID, _TitleOthersText._Text);
		}
	}
	
	public void OnOpenUI(string uid)
	{
		if (mUserStatus != null)
		{
			// Any previously loaded status is unloaded before another user's status replaces it.
			mUserStatus.Unload();
		}
		
		mUserStatus = UserStatus.LoadUserStatus(uid);
		// unsetDisabled to allow data update from user status when clear all messages
		if (_Disabled) SetDisabled(false);
	}

	public void OnCloseUI()
	{
		mUserStatus.Unload();
	}

	public void ClearMessages()
	{
		mMenuSmall.ClearItems();
        mMenuBig.ClearItems();

		_StatusPost.SetTextToBox(string.Empty);
		ShowCurrentStatus(false, string.Empty);
		mSelectionItem.SetDisabled(true);
	}

	public void SetMessages(Message[] messages)
	{
		mMenuSmall.ClearItems();
        mMenuBig.ClearItems();
		// Example: with 3 messages, [0] is the current status, [1] and [2] go to the big menu, and
		// the selection stays enabled because 3 > 1. With 1 message there are no replies and the
		// selection is disabled. With 0 messages only the post box gets focus.
		int msgLen = messages.Length;
		if (msgLen > 0)
		{
            string	msg = string.Empty;

            // A NORMAL message seen without open chat shows tooltip text instead of its content. A
            // PHRASE message holds a phrase ID as text: GetPhrase turns it into words, and a
            // numeric ID is also passed to the post widget.
            if (messages[0].MessageLevel == MessageLevel.NORMAL
			    && !UserInfo.pOpenChat)
			{
				msg = StringTable.GetStringData(_GibberishToolTipText._ID, _GibberishToolTipText._Text);
		    }
		    else if (messages[0].MessageLevel == MessageLevel.PHRASE)
		    {
                msg = _StatusPost.GetPhrase(messages[0].Content);
                int phraseID = 0;
                if (int.TryParse(messages[0].Content, out phraseID))
                {
                    _StatusPost.SetPhraseID(phraseID);
                }
		    }
		    else
		    {
		        msg = messages[0].Content;
		    }


            mMessageID = (int)messages[0].MessageID;
			// The owner gets the status in the editable box, while other viewers get it as
			// read-only text.
			if (messages[0].Creator == UserInfo.pInstance.UserID)
			{
                _StatusPost.SetTextToBox(msg);
				ShowCurrentStatus(false, string.Empty);
			}
			else
			{
				_StatusPost.SetTextToBox(string.Empty);
				ShowCurrentStatus(true, msg);
			}
		}
		else
		{
			_StatusPost.SetFocusOnBox();
		}

		for (int ii = 1; ii < msgLen; ++ii)
		{
			mMenuBig.AddMessages(messages[ii]);
		}

		mSelectionItem.SetDisabled(msgLen <= 1);		
		ShowStatusReply();
		Enable();

		mMenuSmall.SetMessages(messages);
	}
	
	public virtual void ProfileDataReady(UserProfile p)
	{
		mIsDataReady = true;
		ShowStatusReply();
	}
	
	public void ShowStatusReply()
	{
		// don't use this function if profile data is not ready yet
		if (mIsDataReady == false)
			return;
		
		// The reply box is shown when the post box has valid text or the read-only status is
		// showing text. When the buddy list is ready, it is then hidden for another user who is
		// not ONLINE.
		if (_StatusPost.IsValidTextOnBox() || (mTxtCurrentStatus.IsVisible() && mTxtCurrentStatus.GetText() != string.Empty))
		{
			_StatusReply.SetVisibility(true);
		}
		else
		{
			_StatusReply.SetVisibility(false);
		}
		
		if (mUserStatus.ID != UserInfo.pInstance.UserID && BuddyList.pIsReady && BuddyList.pInstance.GetBuddyStatus(mUserStatus.ID) != BuddyStatus.ONLINE)
		{
			_StatusReply.SetVisibility(false);
		}		
	}

	public void PostEventHandler(MessageBoardPostResult result)
	{
		// The cursor, the mask and interactivity are restored before the result is checked, so
		// this happens on both success and failure.
		UiCursorManager.SetDefaultCursor("Arrow");
		UiInterface.SetExclusive(null, Color.clear);
		SetInteractive(true);

		if (result.ErrorID == 0) // success
		{
			Message msg = new Message();
			msg.Creator = UserInfo.pInstance.UserID;
			if (result.MessageID != null)
				msg.MessageID = (int)result.MessageID;
			msg.CreateTime = result.CreateTime;
			// The locally built message is added to the menus only on the reply path.
			msg.MessageLevel = UserInfo.pOpenChat ?
				MessageLevel.NORMAL : MessageLevel.PHRASE;
			msg.Content = mPostingText;

			// A new status clears both menus and disables the selection. mMessageID moves to the
			// new status so later replies target it.
			if (mPostingUI == _StatusPost)
			{
				if (result.MessageID != null)
					mMessageID = (int)result.MessageID;
				mMenuSmall.ClearItems();
                mMenuBig.ClearItems();

				ShowStatusReply();
				mSelectionItem.SetDisabled(true);

				// report achievement to UserAchievement system
				UserAchievementTask.Set(_SocialSelfStatusUpdateAchievementID, 0, string.Empty, true);
			}
			else
			{
				// A reply clears the reply box and is appended to both menus. The buddy
				// achievement is reported only when the status owner is ONLINE.
				_StatusReply.SetTextToBox(string.Empty);	
				mMenuSmall.AddMessages(msg);
                mMenuBig.AddMessages(msg);

				mSelectionItem.SetDisabled(false);
				
				// report achievement 
				if (BuddyList.pInstance.GetBuddyStatus(mUserStatus.ID) == BuddyStatus.ONLINE)
				{
					UserAchievementTask.Set(_SocialBuddyStatusReplyAchievementID, 0, mUserStatus.ID, true);
				}
			}
			
			mPostingUI.OnPostSuccessful(result);
		}
		else // fail
		{
			mPostingUI.OnPostFailed(result);
		}
	}

	public void OnPostMessage(UiUserStatusPost ui, string msg)
	{
		mPostingText = msg;
		mPostingUI = ui;
		MessageLevel msgLevel = UserInfo.pOpenChat ?
			MessageLevel.NORMAL : MessageLevel.PHRASE;

		// The choice depends on which widget posted: _StatusPost sets the status, and any other
		// widget replies to mMessageID.
		if (ui == _StatusPost)
		{
			mUserStatus.SetStatus(UserInfo.pInstance.UserID, msg, msgLevel, new PostEventHandler(PostEventHandler));
		}
		else
		{
			mUserStatus.ReplyStatus(UserInfo.pInstance.UserID, msg, msgLevel, mMessageID, new PostEventHandler(PostEventHandler));
		}
	}
	
	public override void ProcessClicked(UiItem item)
	{
		base.ProcessClicked(item);
		
		// The photo and name children get their AvatarPhotoUserData in the menus' LoadItem, so
		// before loading the user data is null and the click does nothing.
		if ((item.GetName() == "MessagePic") ||
			(item.GetName() == "TxtMessageName")) 
		{
			AvatarPhotoUserData userData = (AvatarPhotoUserData)item.GetUserData();	
			if (userData != null)
			{
				mParentObject.SendMessage("CloseUI");
				UiProfile.ShowProfile(userData._UserID);
			}
		}
	}

	public Message StatusMessageData(string uid, string msg)
	{
		Message sd = new Message();
		sd.Creator = uid;
		sd.Content = msg;
		return sd;
	}

	public override void Update()
	{
        base.Update();
	}

	public UiItem CreateStatusMessageItem(UiItem template, Message msg)
	{
		UiItem item = DuplicateItem(template);
		item.SetVisibility(true);
		UiItem w = item.FindChildItem("TxtMessage");

		BuddyStatus buddyStatus = BuddyStatus.UNKNOWN;
		if (BuddyList.pIsReady)
		{
			buddyStatus = BuddyList.pInstance.GetBuddyStatus(msg.Creator);
		}
		
		// The checks run in order. An ignored or approving creator other than the status owner
		// shows IgnoredIcon and leaves TxtMessage unchanged. Otherwise the text is the tooltip,
		// the phrase, or the raw content.
		if ((buddyStatus == BuddyStatus.IGNORED || buddyStatus == BuddyStatus.APPROVING)
			&& msg.Creator != mUserStatus.ID)
		{
			item.FindChildItem("IgnoredIcon").SetVisibility(true);
		}
		else if (msg.MessageLevel == MessageLevel.NORMAL
			&& !UserInfo.pOpenChat)
		{
			w.SetText(StringTable.GetStringData(_GibberishToolTipText._ID, _GibberishToolTipText._Text));
		}
	    else if (msg.MessageLevel == MessageLevel.PHRASE)
	    {
			string phrase = UiProfileStatus.pInstance._StatusReply.GetPhrase(msg.Content);
            w.SetText(phrase);
	    }
	    else
	    {
	        w.SetText(msg.Content);
	    }

		w = item.FindChildItem("TxtMessageDate");
		// CreateTime is converted to local time before it is formatted with _DateTimeFormat.
		System.DateTime time = System.TimeZone.CurrentTimeZone.ToLocalTime(msg.CreateTime);
		w.SetText(time.ToString(_DateTimeFormat));

		StatusMessageUserData userData = new StatusMessageUserData();
		userData._Data = msg;
		// Starting with pLoaded false lets the owning menu's LoadItem fetch the creator's photo
		// the first time the item comes into view.
		userData.pLoaded = false;

		item.SetUserData(userData);

		return item;
	}

	void OnEnable()
	{
		gameObject.SetActive(false);
	}

	static UiProfileStatus	mInstance = null;

};

public class StatusMessageUserData : UiItemUserData
{
	public Message	_Data;
	public bool		pLoaded;
}
