/*
 * Scroll menu for the random-buddy page. Selecting a row whose user data is BuddyData opens a
 * profile and hides this menu and its parent interface; OnProfileClose shows them again. With no
 * network connection, an OK dialog appears instead, and its OnPromptMsgDBOK callback closes the
 * dialog and re-enables the menu.
 */
using UnityEngine;

public class UiBuddyListRandom : UiScrollMenu
{
	public override void ProcessSelected(UiItem inItem, int inIndex)
	{
		if(inItem.GetUserData() != null && inItem.GetUserData().GetType() == typeof(BuddyData))
		{
			if(Application.internetReachability == NetworkReachability.NotReachable)
			{
				LoginManager.pInstance.ShowOkMessageDialog("You are not connected to internet.", "OnPromptMsgDBOK", gameObject);
				return;
			}
			
			// The profile key is the selected item's own name, or its parent row's name when the
			// item is nested inside a parent.
			string key								= inItem.GetName();
			if(inItem.GetParentItem() != null)
				key									= inItem.GetParentItem().GetName();
			
			EnableInterface(false);
			
			UiProfile.ShowProfile(key, this.gameObject, inItem.GetParentItem());
		}
	}

	public void OnPromptMsgDBOK()
	{
		LoginManager.DestroyGenericDB();
		SetDisabled(false);
	}
	
	public void OnProfileClose()
	{
		EnableInterface(true);
	}

	/// <summary>
	/// Does nothing unless the buddy list instance exists and is showing the LIST_RANDOM page.
	/// </summary>
	public void EnableInterface(bool inVisible)
	{
		if(UiBuddyList.pInstance != null && UiBuddyList.pInstance.pCurrenPage == BuddyListPage.LIST_RANDOM)
		{
			SetVisibility(inVisible);
			if(mParentInterface != null)
			{
				mParentInterface.SetVisibility(inVisible);
				mParentInterface.enabled		= inVisible;
			}
			this.enabled		= inVisible;
		}
	}
	
	public void Interactive(bool val)
	{
		SetInteractive(val);
		mParentInterface.SetInteractive(val);
	}
}
