/*
 * Gifts menu that loads each item's message data when the item loads and raises a page-check flag
 * whenever it scrolls.
 */
using UnityEngine;

public class UiProfileGiftsMenu : UiMenu
{
	private bool mNeedPageCheck = false;

	public bool pNeedPageCheck
	{
		get { return mNeedPageCheck; } 
		set { mNeedPageCheck = value; }
	}

	public override void LoadItem(UiItem item)
	{
		base.LoadItem(item);
		UiMessageInfoUserData userData = (UiMessageInfoUserData)item.GetUserData();
		if(userData != null)
		{
			userData.Load();
		}
	}

	public override void OnScrolled(float dir)
	{
		// The flag is set before the base scroll runs, and it stays set until something clears it
		// through pNeedPageCheck.
		mNeedPageCheck = true;
		base.OnScrolled(dir);
	}
}
