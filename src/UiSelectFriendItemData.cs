/*
 * Friend-picker row data. Load only marks a load as started, while BuddyPhotoCallback marks the
 * row ready and sets the photo on the passed item.
 */
using UnityEngine;

public class UiSelectFriendItemData : UiItemUserData
{
	bool mIsLoading = false;
	bool mIsReady = false;

	public void Load()
	{
		if(!mIsLoading && !mIsReady)
		{
			mIsLoading = true;
        }
	}

    public void BuddyPhotoCallback(Texture tex, object inUserData)
    {
		mIsLoading = false;
		mIsReady = true;
		
		UiItem item						= (UiItem)inUserData;
		
		if(item != null)
		{
			item.SetTexture(tex);
		}
	}
}
