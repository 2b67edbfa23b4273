/*
 * Pauses the avatar, hides its UI and spawns the username picker prefab with its close button
 * shown when OnActivate is called. Each frame, Update polls that picker; once it reports a
 * finished choice, Update returns the avatar to idle, restores its UI and destroys the picker.
 */
using UnityEngine;

public class NameChanger : MonoBehaviour 
{
	private GameObject	mUiUsernameInterface;
	
	public void OnActivate()
	{
		AvAvatar.pState = AvAvatarState.PAUSED;
		AvAvatar.SetUIActive(false);
		mUiUsernameInterface = (GameObject)GameObject.Instantiate((GameObject)RsResourceManager.LoadAssetFromResources("PfUiUsername"));		
		UiUsernameMain input = (UiUsernameMain)mUiUsernameInterface.GetComponent("UiUsernameMain");

        UiItem item = input.FindItem("CloseBtn");
        item.SetVisibility(true);
	}


	void Update()
	{
		if(mUiUsernameInterface!=null)
		{
			UiUsernameMain input = (UiUsernameMain)mUiUsernameInterface.GetComponent("UiUsernameMain");
			if(input.IsUsernameSelected())
			{
				AvAvatar.pState = AvAvatarState.IDLE;
				AvAvatar.SetUIActive(true);
				Destroy(mUiUsernameInterface);
			}
		}
	}


}
