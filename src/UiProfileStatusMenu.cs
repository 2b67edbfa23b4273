/*
 * Shows a compact list of at most _NumItems of the newest replies. SetMessages rebuilds the list
 * and skips element 0, and AddMessages appends an item and scrolls to it. Items come from
 * UiProfileStatus.CreateStatusMessageItem. LoadItem requests each creator's photo once, and
 * ProfileAvPhotoCallback fills in the picture and the name. Update loads the items in view while
 * the menu is visible and the view has changed.
 */
using UnityEngine;

public class UiProfileStatusMenu : UiMenu
{
	public string _MsgTemplateName = "TxtMessageTemplate";
	public int _NumItems = 2;
	
	UiProfileStatus mStatusUI;

	public override void Initialize(UiInterface parentInt)
	{
		base.Initialize(parentInt);
		// The parent interface must be a UiProfileStatus, or this cast throws.
		mStatusUI = (UiProfileStatus)parentInt;
	}

	public void SetMessages(Message[] messages)
	{
		UiItem template = mParentInterface.FindItem(_MsgTemplateName);
		ClearItems();
		int msgNum = messages.Length;
		// Example with _NumItems 2: 5 messages give start 3, showing [3] and [4]; 2 messages give
		// 0, clamped to 1, showing [1]. Index 0 is the current status and is never listed.
		int start = msgNum - _NumItems;

		if (start < 1)
		{
			start = 1;
		}
		for (int ii = start; ii < msgNum; ++ii)
		{
			AddItem(mStatusUI.CreateStatusMessageItem(template, messages[ii]));
		}
	}

	public void AddMessages(Message sd)
	{
		UiItem template = mParentInterface.FindItem(_MsgTemplateName);
		AddItem(mStatusUI.CreateStatusMessageItem(template, sd));
		// For example, with 3 items and _NumItems 2 the top index becomes 1, which keeps the last
		// two items in view.
		if (GetNumItems() > _NumItems)
		{
			SetTopItemIdx(GetNumItems() - _NumItems);
		}
	}
	
	public void ProfileAvPhotoCallback(Texture tex, System.Object inUserData)
	{
		// inUserData is the item that LoadItem passed to TakePhotoUI.
		UiItem item = (UiItem)inUserData;
		UiItem w = item.FindChildItem("MessagePic");
		
		w.SetTexture((Texture2D)tex);
		w.SetInteractive(true);
		
		w = item.FindChildItem("TxtMessageName");
		if (w != null)
		{
			w.SetInteractive(true);
		}
		
		StatusMessageUserData userData = (StatusMessageUserData)item.GetUserData();
		
		AvatarData avd;
		// The display name comes from the DataCache entry keyed by the creator ID plus
		// "_AvatarData"; if there is no entry, the name text is left unchanged.
		if (DataCache.Get(userData._Data.Creator + "_AvatarData", out avd))
		{
			w = item.FindChildItem("TxtMessageName");
			w.SetText(avd.DisplayName);
		}
	}
	
	public override void LoadItem(UiItem item)
	{
		StatusMessageUserData userData = (StatusMessageUserData)item.GetUserData();

		if (userData.pLoaded)
		{
			return;
		}
		userData.pLoaded = true;
		
		UiItem w = item.FindChildItem("MessagePic");
		// The photo and the name stay non-interactive until the photo callback turns them back on.
		w.SetInteractive(false);
		
		AvatarPhotoUserData avUserData = new AvatarPhotoUserData();
		avUserData._UserID = userData._Data.Creator;
		w.SetUserData(avUserData);
		
		w = item.FindChildItem("TxtMessageName");
		if (w != null)
		{
			w.SetInteractive(false);
			w.SetUserData(avUserData);
		}

		mStatusUI.pPhotoMgr.TakePhotoUI(userData._Data.Creator, new AvPhotoCallback(ProfileAvPhotoCallback), item);
	}

	public override void Update()
	{
		base.Update();

		if (_Visible && pViewChanged)
		{
			LoadItemsInView();
		}
	}
}
