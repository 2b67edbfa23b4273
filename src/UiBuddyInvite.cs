/*
 * Runs a buddy-invitation popup that reports outcomes to _MessageObject through SendMessage: the
 * Yes, No and Close buttons and the countdown running out each send a named message, and the popup
 * never hides or destroys itself. Initialize must run before SetText or GetText, because it looks
 * up the text item they use. ReInitCommonInventory pauses messages, locks the UI and reloads
 * inventory, and Update undoes all of that once CommonInventoryData is ready.
 */
using UnityEngine;

public class UiBuddyInvite : UiInterface
{
	/// <summary>
	/// The countdown sends the close message only once; a value of 0 or less at the start means the
	/// popup never expires.
	/// </summary>
	public float _ExpireTime = 10f;
    public GameObject _MessageObject;
	private UiItem mCloseBtn;
    private UiItem mTxtBuddyInvite;
    private UiItem mYesBtn;
    private UiItem mNoBtn;
    public Color _MaskColor = new Color(0.5f, 0.5f, 0.5f, 0.5f);
	/// <summary>
	/// Stays true from ReInitCommonInventory until the Update frame that finds the inventory ready.
	/// </summary>
	protected bool mIsReInitCommonInventory = false;

	public override void Initialize()
	{
		base.Initialize();

		mCloseBtn = FindItem("CloseBtn");
        mTxtBuddyInvite = FindItem("TxtBuddyInvite");
        mYesBtn = FindItem("YesBtn");
        mNoBtn = FindItem("NoBtn");

        if (AvAvatar.pToolbar != null)
        {
            transform.parent = AvAvatar.pToolbar.transform;
        }

        // Hides the popup while the toolbar it was parented to is inactive.
        if (AvAvatar.pToolbar != null && !AvAvatar.pToolbar.activeInHierarchy)
        {
            gameObject.SetActive(false);
        }
    }
    public void SetText(string text)
    {
        mTxtBuddyInvite.SetText(text);
    }

    public string GetText()
    {
        return mTxtBuddyInvite.GetText();
    }

    private void CloseUI()
    {
        if (_MessageObject != null)
        {
            _MessageObject.SendMessage("OnInvitationClose", this, SendMessageOptions.DontRequireReceiver);
        }
    }
    
    public override void Update()
	{
		
		base.Update();

		// Pausing messages also freezes this countdown, including during an inventory reload.
		if ((_ExpireTime > 0) && (!WsUserMessage.pPauseMessages))
		{
			_ExpireTime -= Time.deltaTime;
			if( _ExpireTime <= 0)
			{
				CloseUI();
			}
		}

		// Reverses ReInitCommonInventory: resumes messages, clears exclusivity, re-enables the UI
		// and input, and restores the arrow cursor.
		if ( mIsReInitCommonInventory && CommonInventoryData.pIsReady )
		{
			mIsReInitCommonInventory = false;
			
			WsUserMessage.pPauseMessages = false;

			UiInterface.SetExclusive( null, null );
			SetDisabled( false );
			AvAvatar.pInputEnabled = true;
			
			UiCursorManager.SetDefaultCursor( "Arrow" , true );

		}        
	}

    public override void ProcessClicked(UiItem item)
    {       
		base.ProcessClicked( item );
        if (item == mCloseBtn)
        {
			Input.ResetInputAxes();
            CloseUI();
        }
        else if (item == mYesBtn)   
        {
            if (_MessageObject != null)
            {                
                _MessageObject.SendMessage("OnInvitationAccept", this, SendMessageOptions.DontRequireReceiver);                         
            }
        }
        else if (item == mNoBtn)
        {
            if (_MessageObject != null)
            {
                _MessageObject.SendMessage("OnInvitationReject", this, SendMessageOptions.DontRequireReceiver);
            }
        }
    }

	// reinit the common inventory data
	public void ReInitCommonInventory()
	{
		// already reiniting or inventory not ready - return
		if ( mIsReInitCommonInventory || !CommonInventoryData.pIsReady )
		{
			return;
		}

		WsUserMessage.pPauseMessages = true;
		
		mIsReInitCommonInventory = true;
		CommonInventoryData.Init();

		UiInterface.SetExclusive( this, _MaskColor );

		SetDisabled( true );
        AvAvatar.pInputEnabled = false;

		UiCursorManager.SetDefaultCursor( "Loading", true );
	}
}
