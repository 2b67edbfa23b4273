using UnityEngine;

public class UiBuddyListMenu : UiScrollMenu
{
	private Texture 				mFriendTemplatePic;
	private float 					mCheckTimer		= 0.0f;
	private int						mPicItemIdx		= -1;
	
	public float					_LoadInViewDelay	= 1;
	public int						_ProfilePicKeepCount	= 1; // Minimum 1
	
	public override void Start()
	{
		base.Start();
		UiItem templateItem			= mParentInterface.FindItem("BuddyTemplate");
		UiItem templatePicItem		= templateItem.FindChildItem("BuddyPicture");
		mFriendTemplatePic			= templatePicItem.GetTexture();
		mPicItemIdx					= templateItem.FindChildItemIndex(templatePicItem);
	}
	
	public override void ProcessSelected(UiItem item, int index)
	{
		if(item.GetUserData() != null)
		{
			if(item.GetUserData().GetType() == typeof(BuddyData))
			{
				if(Application.internetReachability == NetworkReachability.NotReachable)
				{
					LoginManager.pInstance.ShowOkMessageDialog("You are not connected to internet.", "OnPromptMsgDBOK", gameObject);
					return;
				}
				
				BuddyData tempBuddy			= (BuddyData)item.GetUserData();
				
				EnableInterface(false);
				
				UiProfile.ShowProfile(tempBuddy._UserID, this.gameObject);
			}
		}
	}
	
	public void OnPromptMsgDBOK()
	{
		LoginManager.DestroyGenericDB();
		SetDisabled(false);
	}
	
	public override void LoadItemsInView()
	{
#if UNITY_FLASH
		return;
#endif
		if(mCheckTimer > Time.time)
			return;
		
		pViewChanged	= false;
		mCheckTimer		= Time.time + _LoadInViewDelay;
		
		int topIdx		= GetTopItemIdx();
		int itemsInPage	= GetNumItemsPerPage();
		
		for(int i=0; i<GetNumItems(); i++)
		{
			UiItem listItem				= mItems[i];
			UiItem listPicItem			= listItem.FindChildItemAt(mPicItemIdx);
			UiItemUserData	userData	= listPicItem.GetUserData();
			bool removePicture	= false;
			
			if(i >= topIdx && i < (topIdx+itemsInPage))
			{
				// Load Pic
				if(userData == null || userData._Index < 0)
				{
					UtUtilities.LoadUserImageData(listItem.GetName(), listPicItem);
					if(userData == null)
						userData = new UiItemUserData((int)UploadUiDimensions.DimensionItems.PROFILE_PIC);
					userData._Index = (int)UploadUiDimensions.DimensionItems.PROFILE_PIC;
					listPicItem.SetUserData(userData);
				}
				else
				{
					// Do nothing. Pic already available.
					continue;
				}
			}
			
			// Pre-Check, Remove Pic if not is keeping range
			if(userData != null && _ProfilePicKeepCount > 0)
			{
				if(i < (topIdx-_ProfilePicKeepCount))
				{
					removePicture	= true;
				}
				else if(i >= (topIdx+itemsInPage+_ProfilePicKeepCount))
				{
					removePicture	= true;
				}
			}
			
			if(removePicture)
			{
				userData._Index	= -1;
				listPicItem.SetUserData(userData);
				
				Texture tempTex		= listPicItem.GetTexture();
				if(tempTex != null && tempTex != mFriendTemplatePic)
				{
					listPicItem.SetTexture(mFriendTemplatePic);
					RsResourceManager.Unload(listPicItem.GetName());
					Destroy(tempTex);
					tempTex = null;
				}
			}
		}
	}
	
	private void EnableInterface(bool inVisible)
	{
		if(mParentInterface != null)
		{
			mParentInterface.SetVisibility(inVisible);
			mParentInterface.enabled		= inVisible;
		}
	}
	
	// Suport from Callback from UiProfile
	public void OnProfileClose()
	{
		EnableInterface(true);
	}

}
