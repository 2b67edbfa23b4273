/*
 * Lists incoming friend requests, each row carrying an InviteItemUserData with the request message
 * and a loaded flag. OnOpenUI disables the menu and sets a flag, and Update waits for BuddyList to
 * be ready before rebuilding the rows once from BuddyList.pMessageList. LoadItem asks for the
 * sender's avatar photo once per row. ProfileAvPhotoCallback applies the photo and sets the row
 * text to the sender's cached display name.
 */
using UnityEngine;

public class InviteItemUserData : UiItemUserData
{
    public MessageInfo _Data;
	/// <summary>
	/// False until LoadItem has requested the sender's photo; it keeps the request to one per row.
	/// </summary>
	public bool pLoaded;
}
/// <summary>
/// Lists the pending friend requests.
/// </summary>
public class UiDashboardMyFriendsRequestsMenu : UiMenu
{
    public int _NumEntries = 3;
    public string _TemplateName = "FriendTemplate";

    private UiDashboardMyFriends mFriendUI;
    private bool mPopulateData;

    public override void Initialize(UiInterface parentInt)
    {
        base.Initialize(parentInt);

       	mFriendUI = (UiDashboardMyFriends)parentInt;

       	ClearItems();
    }

    public void OnOpenUI(string uid)
    {
		mPopulateData = true;
        Disable();
    }

    public void ProfileAvPhotoCallback(Texture tex, object inUserData)
    {
        UiItem baseItem = (UiItem)inUserData;

        UiItem friendIcon = baseItem.FindChildItem("FriendIcon");

        friendIcon.SetTexture((Texture2D)tex);
        friendIcon.SetInteractive(true);
        // The whole row, not only the icon, is renamed.
        baseItem.SetName("RequestsBtn");
		InviteItemUserData itemData = (InviteItemUserData)baseItem.GetUserData();
        AvatarData avatarData;
        // The cache key is the sender ID plus a suffix; for example, FromUserID 42 gives
        // "42_AvatarData". On a cache miss the row keeps the template copy's text, because Update
        // never sets text on request rows.
        if (DataCache.Get( itemData._Data.FromUserID + "_AvatarData", out avatarData))
        {
            baseItem.SetText(avatarData.DisplayName);
        }
    }

    public override void LoadItem(UiItem item)
    {
        InviteItemUserData itemData = (InviteItemUserData)item.GetUserData();
        if (itemData == null)
        {
            Debug.LogError("Error UI = " + name);
        }
        // A row without data is logged above and skipped here.
        if ((itemData != null) && !itemData.pLoaded)
        {
            // The flag is set before the request so repeated LoadItem calls ask for the photo only
            // once.
            itemData.pLoaded = true;
            UiItem friendIcon = item.FindChildItem("FriendIcon");

            friendIcon.SetInteractive(false);

            AvatarPhotoUserData userData = new AvatarPhotoUserData();
            userData._UserID = itemData._Data.FromUserID;
            friendIcon.SetUserData(userData);

            mFriendUI.pPhotoMgr.TakePhotoUI(itemData._Data.FromUserID, new AvPhotoCallback(ProfileAvPhotoCallback), item);
        }
    }
    public override void Update()
    {
		base.Update();

		//instance has loaded populate data
		if (mPopulateData && BuddyList.pIsReady)
		{
			mPopulateData = false;
			Enable();
			
			// The template is looked up on the parent interface by _TemplateName; each row is a
			// copy of it.
			UiItem baseItem = mParentInterface.FindItem( _TemplateName ); 
			 
			// Clears rows from an earlier open before rebuilding.
			ClearItems();
			
			int numInvites = 0;
			foreach (MessageInfo message in BuddyList.pMessageList)
			{
				// Only buddy request messages are listed as friend requests.
				if (message.MessageTypeID == (int)MessageOnlineType.eBuddiesRequestedMe)
				{
					numInvites++;
					UiItem item = DuplicateItem(baseItem);
					AddItem(item);
					item.SetVisibility(true);
					item.SetName("InviteBuddies");
					InviteItemUserData itemData = new InviteItemUserData();
					itemData._Data = message;
					itemData.pLoaded = false;
					item.SetUserData(itemData);

				}
			}
			UiItem textCount = mParentInterface.FindItem( "TxtRequestCount" );
			textCount.SetText( numInvites.ToString() );
			// The parent's requests button is active only when at least one request row exists.
			mFriendUI.SetButtonActive("RequestsBtn", GetNumItems() > 0);
		}
	}
}
