/*
 * Lists friends who are accepted and online, each row carrying a BuddyItemUserData with the buddy
 * and a loaded flag. OnOpenUI disables the menu and sets a flag, and Update waits for BuddyList to
 * be ready before filling the rows once. AddBuddies refills the rows on demand from
 * BuddyList.pList. LoadItem requests a buddy's avatar photo once per row, and
 * ProfileAvPhotoCallback applies it and makes the icon interactive.
 */
using UnityEngine;

public class BuddyItemUserData : UiItemUserData
{
    public Buddy _Data;
	/// <summary>
	/// False until LoadItem has requested this buddy's photo; it keeps the request to one per row.
	/// </summary>
	public bool pLoaded;
}

/// <summary>
/// Lists the friends who are currently online.
/// </summary>
public class UiDashboardMyFriendsOnlineMenu : UiMenu
{
    public int _NumEntries = 3;
    public string _TemplateName = "FriendTemplate";

    private UiDashboardMyFriends mFriendUI;
    /// <summary>
    /// Set by OnOpenUI and cleared by Update after the rows have been built.
    /// </summary>
    private bool mPopulateData;

    public override void Initialize(UiInterface parentInt)
    {
        base.Initialize(parentInt);

       	mFriendUI = (UiDashboardMyFriends)parentInt;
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
        friendIcon.SetName("OpenBuddies");
    }

    public override void LoadItem(UiItem item)
    {

        BuddyItemUserData itemData = (BuddyItemUserData)item.GetUserData();

        if (itemData != null && !itemData.pLoaded)
        {
            itemData.pLoaded = true;
            UiItem friendIcon = item.FindChildItem("FriendIcon");
            friendIcon.SetInteractive(false);

            AvatarPhotoUserData userData = new AvatarPhotoUserData();
            userData._UserID = itemData._Data.UserID;
            friendIcon.SetUserData(userData);
            // The row itself is the callback's user data, so the callback can find this row's
            // icon.
            mFriendUI.pPhotoMgr.TakePhotoUI(itemData._Data.UserID, new AvPhotoCallback(ProfileAvPhotoCallback), item);
        }
    }
	public void AddBuddies()
	{
		// Uses BuddyList.pList, while Update reads BuddyList.pInstance.Buddy.
		SetBuddies(BuddyList.pList);
	}

	private void SetBuddies(Buddy[] blist)
	{
		UiItem baseItem = mParentInterface.FindItem( _TemplateName );
		ClearItems();
		
		int numBuddies = 0;
		
		// A null list gives no rows and a count of "0".
		if (blist != null)
	    {
			foreach (Buddy buddy in blist)
			{
				// Only accepted buddies who are currently online get a row.
				if (buddy.Status == BuddyStatus.ACCEPTED && buddy.Online)
				{
					numBuddies++;
					UiItem item = DuplicateItem(baseItem);
					AddItem(item);
					item.SetVisibility(true);
					item.SetText(buddy.DisplayName);
					item.SetName("OpenBuddies");
					
					BuddyItemUserData itemData = new BuddyItemUserData();
					itemData._Data = buddy;
					itemData.pLoaded = false;
					item.SetUserData(itemData);
				}

			}
		}
		UiItem textCount = mParentInterface.FindItem( "TxtOnlineCount" );
		textCount.SetText( numBuddies.ToString() );
		// The parent's friends button is active only when some rows were added.
		mFriendUI.SetButtonActive("FriendsBtn", GetNumItems() > 0);
	}

	public override void Update()
    {
		base.Update();

		//instance has loaded populate data
		if (mPopulateData && BuddyList.pIsReady)
		{
			mPopulateData = false;
			Enable();
	    	SetBuddies(BuddyList.pInstance.Buddy);
		}
	}
}
