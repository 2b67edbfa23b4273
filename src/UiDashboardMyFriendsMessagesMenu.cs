/*
 * Shows a friend's messages as a list of rows built from a template item. OnOpenUI starts loading
 * the message board for a user ID and disables the menu; Update polls each frame until the board
 * is ready, then re-enables the menu and calls SetMessages once. SetMessages copies the template
 * for every message and attaches a MessageUserData whose pLoaded flag lets LoadItem request the
 * sender's avatar photo only once. ProfileAvPhotoCallback receives that photo with the row as user
 * data. OnCloseUI unloads the board and must come after OnOpenUI.
 */
using UnityEngine;
using System;

/// <summary>
/// Class for allowing users to view their messages.
/// </summary>
public class UiDashboardMyFriendsMessagesMenu : UiMenu
{
    public int _NumMessages = 3;
    public string _MsgTemplateName = "FriendTemplate";
	
	// the Message Board Instance
	public MessageListInstance mMessageBoard = null;
	private UiDashboardMyFriends mFriendUI;
    /// <summary>
    /// Set by OnOpenUI and cleared by Update once the board is ready, so rows are rebuilt once per
    /// open.
    /// </summary>
    private bool mPopulateData = false;

	public Gibberish _Gibberish;
	public LocaleString _GibberishToolTipText;
    public override void Initialize(UiInterface parentInt)
    {
        base.Initialize(parentInt);

       	// The parent must be a UiDashboardMyFriends; any other type throws InvalidCastException
       	// here.
       	mFriendUI = (UiDashboardMyFriends)parentInt;

       	ClearItems();
    }

    public void OnOpenUI(string uid)
    {
        mMessageBoard = MessageListInstance.Load(uid, string.Empty, null);
        mPopulateData = true;
        // The menu stays disabled until Update has data to show.
        Disable();
    }

    public void OnCloseUI()
    {
        // mMessageBoard is null until OnOpenUI has run.
        mMessageBoard.Unload();
    }

    public void SetMessages(Message[] messages)
    {
        UiItem msgTemplate = mParentInterface.FindItem(_MsgTemplateName);

        // Removes rows from any earlier call so repeated calls do not pile up duplicates.
        ClearItems();

        foreach (Message message in messages)
        {
            UiItem item = DuplicateItem(msgTemplate);
            AddItem(item);
            item.SetVisibility(true);
            item.SetText(message.Content);

            MessageUserData itemData = new MessageUserData();
            itemData._Data = message;
            // Left false so the first LoadItem call for this row fetches the avatar photo.
            itemData.pLoaded = false;
            item.SetUserData(itemData);
			// find the message item
	       	UiItem messageItem = item.FindChildItem( "TxtFriendMessage" );
	       	if (messageItem != null)
	       	{
				messageItem.SetName("OpenMsgBoard");
				SetTextBasedOnContent(item, messageItem, message);
	       	}
        }

        UiItem textCount = mParentInterface.FindItem("TxtMessagesCount");
        // The count uses messages.Length, which matches the number of rows added above.
        textCount.SetText(messages.Length.ToString());
        // The parent's messages button is active only when at least one row exists.
        mFriendUI.SetButtonActive("MessagesBtn", GetNumItems() > 0);
    }
   	// Set the message contents based on type and optional display name.
	// Display name may be included at the start of the content.
   	private void SetTextBasedOnContent( UiItem baseItem, UiItem messageItem, Message message )
   	{
		UiDashboardMyFriends friendUI = (UiDashboardMyFriends)mParentInterface;
		// If the buddy list is not ready, the status keeps the enum's default value.
		BuddyStatus buddyStatus = default(BuddyStatus);

		if (BuddyList.pIsReady)
		{
			buddyStatus = BuddyList.pInstance.GetBuddyStatus(message.Creator);
		}

		// For blocked requests, display an alternate message
		if (buddyStatus == BuddyStatus.RequestRejected || buddyStatus == BuddyStatus.BlockedByUser)
		{
			// Only the icon changes here; the row keeps the raw content set in SetMessages.
			UiItem ignoreIcon = baseItem.FindChildItem("IgnoredIcon");
			ignoreIcon.SetVisibility(true);
		}
		// For kid messages with custom text disabled, show gibberish
		else if (message.MessageLevel == MessageLevel.Custom && !UserInfo.pOpenChat)
		{
			messageItem.SetText(_Gibberish.Get());

			// Looks up the text by ID, with _Text as the fallback; the tooltip is set only if the
			// result is non-empty.
			string tooltip = StringTable.GetStringData(_GibberishToolTipText._ID, 
													   _GibberishToolTipText._Text);
			if(!string.IsNullOrEmpty(tooltip))
			{
				messageItem.SetInteractive(true);
				messageItem.SetToolTipText(tooltip);
			}
		}
		// For kid phrase messages, convert it back to text
		else if (message.MessageLevel == MessageLevel.Level2)
		{
			// Content holds comma-separated phrase IDs; for example "12,40" becomes the phrase for
			// 12 and the phrase for 40, joined by two spaces. Empty phrases are skipped, and a
			// non-numeric ID makes Int32.Parse throw. Content is overwritten on the same Message
			// object that the row's user data holds.
			string[] phrases = message.Content.Split(',');
			message.Content = string.Empty;
			foreach (string id in phrases)
			{
				string phrase = friendUI.GetPhrase(Int32.Parse(id));
				if (phrase != string.Empty)
				{
					if (message.Content.Length > 0)
					{
						message.Content += "  ";
					}
					message.Content += phrase;
				}
			}

			messageItem.SetText(message.Content);
		}
		else
		{
			messageItem.SetText(message.Content);
		}
   	}

    public void ProfileAvPhotoCallback(Texture tex, object inUserData)
    {
        // inUserData is the row item that LoadItem passed to TakePhotoUI.
        UiItem baseItem = (UiItem)inUserData;

        UiItem friendIcon = baseItem.FindChildItem("FriendsIcon");

        friendIcon.SetTexture((Texture2D)tex);
        friendIcon.SetInteractive(true);
        baseItem.SetName("OpenMsgBoard");
    }

    public override void LoadItem(UiItem item)
    {
        MessageUserData itemData = (MessageUserData)item.GetUserData();
        // A row without data is only logged; the check below then skips the photo request.
        if (itemData == null)
        {
            Debug.LogError("Error UI = " + name);
        }

        if ((itemData != null) && !itemData.pLoaded)
        {
            // The flag is set before the request, so later LoadItem calls on this row do not
            // request again.
            itemData.pLoaded = true;
            UiItem friendIcon = item.FindChildItem("FriendsIcon");

            // The icon stays non-interactive until ProfileAvPhotoCallback delivers the photo.
            friendIcon.SetInteractive(false);

            AvatarPhotoUserData userData = new AvatarPhotoUserData();
            userData._UserID = itemData._Data.Creator;
            friendIcon.SetUserData(userData);

            mFriendUI.pPhotoMgr.TakePhotoUI(itemData._Data.Creator, new AvPhotoCallback(ProfileAvPhotoCallback), item);
        }
    }
    public override void Update()
    {
        base.Update();

        //instance has loaded populate data
        if ( mPopulateData && mMessageBoard != null && mMessageBoard.pIsReady )
        {
            mPopulateData = false;
            Enable();
            SetMessages( mMessageBoard.pInstance.Messages );
        }     
	}
}
