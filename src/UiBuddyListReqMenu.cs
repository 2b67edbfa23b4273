/*
 * Scroll menu for the buddy-request page. Picking a row whose user data is BuddyData opens the
 * profile for its _UserID and hides this menu until OnProfileClose shows it again. With no network
 * connection, an OK dialog appears instead, and its OnPromptMsgDBOK callback closes it and
 * re-enables the menu.
 */
using UnityEngine;

// State "List Request"
public class UiBuddyListReqMenu : UiScrollMenu
{
	public override void ProcessSelected(UiItem item, int index)
	{
		if(item.GetUserData() != null && item.GetUserData().GetType() == typeof(BuddyData))
		{
			if(Application.internetReachability == NetworkReachability.NotReachable)
			{
				LoginManager.pInstance.ShowOkMessageDialog("You are not connected to internet.", "OnPromptMsgDBOK", gameObject);
				return;
			}
			
			BuddyData tempBuddy = (BuddyData)item.GetUserData();
			
			EnableInterface(false);
			
			UiProfile.ShowProfile(tempBuddy._UserID, gameObject);
		}
	}

	public void OnPromptMsgDBOK()
	{
		LoginManager.DestroyGenericDB();
		SetDisabled(false);
	}
	
	public void EnableInterface(bool inVisible)
	{
		// Visibility changes apply only while the buddy list instance exists and shows the
		// LIST_REQUEST page; otherwise the call does nothing.
		if(UiBuddyList.pInstance != null && UiBuddyList.pInstance.pCurrenPage == BuddyListPage.LIST_REQUEST)
		{
			SetVisibility(inVisible);
			this.enabled		= inVisible;
			if(mParentInterface != null)
			{
				mParentInterface.SetVisibility(inVisible);
				mParentInterface.enabled		= inVisible;
			}
		}
	}
	
	// Suport from Callback from UiProfile
	public void OnProfileClose()
	{
		EnableInterface(true);
	}

}
