/*
 * Shows the full drop-down list of replies, with no cap or scrolling, and builds items and loads
 * photos the same way UiProfileStatusMenu does. SetMessages skips the first message. Update fills
 * the list once from UiProfileStatus.mMsgs when that array is non-empty, then clears mLoadData.
 */
using UnityEngine;

public class UiProfileStatusSubMenu : UiDropDownMenu
{
	public string _MsgTemplateName = "TxtMessageTemplate";
	public bool mLoadData = true;
	
	UiProfileStatus mStatusUI;

	public override void Initialize(UiInterface parentInt)
	{
		base.Initialize(parentInt);
		mStatusUI = (UiProfileStatus)parentInt;
	}

	public void SetMessages(Message[] messages)
	{
		UiItem template = mParentInterface.FindItem(_MsgTemplateName);
		ClearItems();
		// firstMsg skips element 0, which is the current status rather than a reply.
		bool	firstMsg = true;
		foreach (Message msg in messages)
		{
			if (!firstMsg)
			{
				AddItem(mStatusUI.CreateStatusMessageItem(template, msg));
			}
			firstMsg = false;
		}
	}
	
	public void AddMessages(Message sd)
	{
		UiItem template = mParentInterface.FindItem(_MsgTemplateName);
		AddItem(mStatusUI.CreateStatusMessageItem(template, sd));
	}
	
	public void ProfileAvPhotoCallback(Texture tex, System.Object inUserData)
	{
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
		// If the DataCache entry for the creator is missing, the name text is left unchanged.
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
		// Marking the item loaded before requesting the photo means TakePhotoUI is called only
		// once per item.
		userData.pLoaded = true;
		UiItem w = item.FindChildItem("MessagePic");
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
		// mLoadData makes this a one-shot load. While mMsgs is null or empty, the check runs again
		// on every Update.
		if( mLoadData && mStatusUI.mMsgs != null && mStatusUI.mMsgs.Length > 0)
		{
			mLoadData = false;
			SetMessages(mStatusUI.mMsgs);
		}
		
		base.Update();
	}
}
