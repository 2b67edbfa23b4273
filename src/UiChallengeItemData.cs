/*
 * User data for a challenge row. It loads the row's game icon once from mIconURL and places it on
 * the row's AniGame child.
 */
using UnityEngine;

public class UiChallengeItemData : UiItemUserData
{
    bool mIsLoading = false;
    bool mIsReady = false;
    string mIconURL = null;

    public UiChallengeItemData()
    {
        
    }


	public void Load()
	{
		// The flags make repeat calls do nothing while a load is running or after it has finished.
		// mIsLoading is set before the URL check, so a null URL also blocks later calls.
		if(!mIsLoading && !mIsReady)
		{
			mIsLoading = true;
            
            if (mIconURL != null)
            {
                // A URL with exactly three slash parts is read as a bundle path plus an asset
                // name, so "a/b/icon" loads "icon" from "a/b". Any other form is loaded directly.
                string[] parts = mIconURL.Split('/');
                if (parts.Length == 3)
                {
                    RsResourceManager.LoadAssetFromBundle(parts[0] + "/" + parts[1], parts[2], OnIconReady, typeof(Texture));
                }
                else
                {
                    RsResourceManager.Load(mIconURL, OnIconReady);
                }
            }
		}
	}

    private void OnIconReady(string inURL, RsResourceLoadEvent inEvent, float inProgress, object inObject)
    {
        // Only a COMPLETE event marks the icon ready; other events leave mIsLoading set.
        if (inEvent == RsResourceLoadEvent.COMPLETE)
        {
            Texture2D tex = (Texture2D)inObject;
            mIsLoading = false;
            mIsReady = true;

            UiItem texItem = _Item.FindChildItem("AniGame");
            if (texItem != null)
            {
                texItem.SetTexture(tex);
            }
        }
    }


}
