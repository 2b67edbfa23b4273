/*
 * Shows a received gift message as a popup. Initialize plays an optional sound and spawns an
 * optional particle effect attached to the avatar camera, or to the main camera if there is no
 * avatar camera. DisplayGift stores the message and two callbacks, sets the text, and reads an
 * ItemID tag from the message data to load the item's icon in two asynchronous steps. The close
 * and delete buttons call their callbacks, delete also deletes the message through the web
 * service, and both end in CloseUI.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class UiGiftMessage : UiInterface
{
	public LocaleString 		_NoDisplayNameText;
	public AudioClip 			_GiftOpenSFX;
	public GameObject 			_PrtGiftOpen;
	public Vector3 				_PrtOffset;
	private MessageInfo 		mMessageInfo;
	private RemoveGiftMessageEvent	mRemoveMsgCallBack;
	private RemoveGiftMessageEvent	mCloseMsgCallBack;
	private UiItem				mCloseBtn;
	private UiItem 				mDeleteBtn;
	/// <summary>
	/// Spawned by Initialize and destroyed by CloseUI, so the effect does not outlive the popup.
	/// </summary>
	private GameObject			mGiftParticle;
	
	public override void Initialize()
    {
		base.Initialize();
		
		mCloseBtn = FindItem( "CloseBtn" );
		mDeleteBtn = FindItem( "DeleteBtn" );
		
		if(_GiftOpenSFX != null)
		{
			SnChannel.Play(_GiftOpenSFX, "SFX_Pool", 0, true);
		}
		
		
		if(_PrtGiftOpen != null)
		{
			mGiftParticle = (GameObject) GameObject.Instantiate(_PrtGiftOpen);
			
			if(AvAvatar.pAvatarCam != null)
			{
				mGiftParticle.transform.parent = AvAvatar.pAvatarCam.transform;
			}
			else if(Camera.main != null)
			{
				mGiftParticle.transform.parent = Camera.main.transform;
			}
			
			// With a camera parent the offset is camera-relative; with neither camera it is a
			// world position.
			mGiftParticle.transform.localPosition = _PrtOffset;
		}
	}

	public void DisplayGift( string message, MessageInfo messageInfo, RemoveGiftMessageEvent removeMsgCallBack, RemoveGiftMessageEvent closeMsgCallBack )
	{
		mMessageInfo = messageInfo;
		mRemoveMsgCallBack = removeMsgCallBack;
		mCloseMsgCallBack = closeMsgCallBack;
		
		// set the message
		UiItem pMsgTxt = FindItem("TxtGiftMessage");
		
		if( pMsgTxt != null )
		{
			pMsgTxt.SetText( message );
		}
		
		if( mMessageInfo != null )
		{
		
			//load gift icon
			Dictionary<string, string> dictionary = TaggedMessageHelper.Match(mMessageInfo.Data);
			// No icon is loaded if the ItemID tag is missing or not a number.
			if(dictionary.ContainsKey( "ItemID" ) )
			{
				int itemID;
				if (Int32.TryParse(dictionary["ItemID"], out itemID)) {
					// GiftDataEventHandler receives the item data and starts the icon load.
					ItemData.Load(itemID, GiftDataEventHandler, null);
		        }
			}
		
		}
	}
	
	private void GiftDataEventHandler( int itemID, ItemData dataItem, System.Object inUserData )
    {

        if( dataItem != null )
		{
			// IconName must have three '/'-separated parts: bundle folder, bundle file and asset
			// name.
			string[] tokens = dataItem.IconName.Split('/');
			RsResourceManager.LoadAssetFromBundle(tokens[0] + "/" + tokens[1],
		              tokens[2],
		              GiftIconLoadEventHandler,
		              typeof(Texture));
		}
    }

    private void GiftIconLoadEventHandler( string inURL, RsResourceLoadEvent inEvent, float inProgress, System.Object inObject )
    {
        switch (inEvent)
        {
            case RsResourceLoadEvent.COMPLETE:
            {
                UiItem pGiftIcon = FindItem("GiftIcon");
               	if( pGiftIcon != null )
               	{
               		pGiftIcon.SetTexture( (Texture)inObject );
               	}
                break;
            }
            
            case RsResourceLoadEvent.ERROR:
            {
            	Debug.Log("Error downloading the gift icon");
                break;
            }
        } 
    }

	// What to do when the close or delete button is pressed
	public override void ProcessClicked(UiItem item)
	{
		base.ProcessClicked(item);
		
		if (item == mCloseBtn)
		{
			if( mCloseMsgCallBack != null )
			{
				// The callback runs before CloseUI, while the popup and its message info still
				// exist.
				mCloseMsgCallBack( mMessageInfo );
			}
			
			CloseUI();
		}
		else if (item == mDeleteBtn)
		{
			if( mRemoveMsgCallBack != null )
			{
				mRemoveMsgCallBack( mMessageInfo );
			}
			
			//delete message
			if( mMessageInfo != null )
			{
				// Deletes the message by its queue ID; no callbacks are passed for the result.
				WsWebService.SaveMessage( mMessageInfo.UserMessageQueueID.Value, false, true, null, null);
			}
			
			CloseUI();
		}
		
	}
	
	private void CloseUI()
	{
		//destroy particle
		if( mGiftParticle != null )
		{
			Destroy(mGiftParticle);
		}
		
		//destroy gift message
		Destroy( gameObject );
		
		if(UiProfile.pInstance != null)
		{
			// Every profile component with a SetDisabled method gets false; components without one
			// are ignored.
			UiProfile.pInstance.gameObject.BroadcastMessage("SetDisabled", false, SendMessageOptions.DontRequireReceiver);
		}
		
	}
}
