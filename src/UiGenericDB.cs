/*
 * A reusable dialog box that turns clicks on its named items (YesBtn, NoBtn, OKBtn, CloseBtn,
 * TxtDialog) into Unity SendMessage calls on a configurable target object. Each call uses a method
 * name kept in a public string field. Helpers switch the four buttons on or off and set the title,
 * body text, image or any named item's text. ShowConnectionErrorDB turns a dialog into an
 * exclusive, OK-only Retry box whose OK click reaches OnConnectionErrorDBOk. That handler either
 * restores the game at once or hides the dialog, and Update then polls the resource manager until
 * level loading ends.
 */
using UnityEngine;
using System;

public class UiGenericDB : UiInterface
{
    public GameObject   _MessageObject;

    /// <summary>
    /// Each message field names a method called through SendMessage on _MessageObject; an empty
    /// string switches that message off.
    /// </summary>
    public string       _YesMessage = string.Empty;
    public string       _NoMessage = string.Empty;
    public string       _OKMessage = string.Empty;
    public string       _CloseMessage = string.Empty;
    public string       _TextMessage = string.Empty;
    public string       _MovieMessage = string.Empty;
    /// <summary>
    /// Label that ShowConnectionErrorDB puts on the OK button.
    /// </summary>
    public string       _StrRetry = "Retry";
    /// <summary>
    /// Sent on every click, with the clicked UiItem as its argument, in addition to any
    /// button-specific message.
    /// </summary>
    public string       _ButtonClickedMessage = string.Empty;
    public int          _MessageIdentifier = -1;

    /// <summary>
    /// When set, the dialog destroys its own GameObject after the click messages have been sent.
    /// </summary>
    bool                mDestroyOnClick;
    /// <summary>
    /// While true, Update keeps taking back the global exclusive slot for this dialog.
    /// </summary>
    bool                mHoldExclusive = false;
    /// <summary>
    /// Set by OnConnectionErrorDBOk while a level is still loading; Update then skips normal
    /// processing until loading ends.
    /// </summary>
    bool                mWaitForLoadComplete = false;

    public bool pHoldExclusive
    {
        get
        {
            return mHoldExclusive;
        }
        set
        {
            mHoldExclusive = value;
        }
    }

    public void SetDestroyOnClick( bool isDestroy )
    {
        mDestroyOnClick = isDestroy;
    }

    /// <summary>
    /// The name checks form an if/else chain, so at most one button-specific message is sent per
    /// click. The generic click message and the destroy step run after it on every click.
    /// </summary>
    public override void ProcessClicked( UiItem item )
    {
        base.ProcessClicked( item );

        if ( item.GetName() == "YesBtn" && _YesMessage.Length > 0 )
        {
            if ( _MessageObject != null )
            {
                _MessageObject.SendMessage( _YesMessage, null, SendMessageOptions.DontRequireReceiver );
            }
        }
        else if ( item.GetName() == "NoBtn" && _NoMessage.Length > 0 )
        {
            if ( _MessageObject != null )
            {
                _MessageObject.SendMessage( _NoMessage, null, SendMessageOptions.DontRequireReceiver );
            }
        }
        else if ( item.GetName() == "OKBtn" && _OKMessage.Length > 0 )
        {
            if ( _MessageObject != null )
            {
                _MessageObject.SendMessage( _OKMessage, null, SendMessageOptions.DontRequireReceiver );
            }
        }
        else if ( item.GetName() == "CloseBtn" && _CloseMessage.Length > 0 )
        {
            if ( _MessageObject != null )
            {
                _MessageObject.SendMessage( _CloseMessage, null, SendMessageOptions.DontRequireReceiver );
            }
        }
        else if ( item.GetName() == "TxtDialog" && _TextMessage.Length > 0 )
        {
            if ( _MessageObject != null )
            {
                _MessageObject.SendMessage( _TextMessage, null, SendMessageOptions.DontRequireReceiver );
            }
        }

        // Runs after any button-specific message, so receivers get the specific message first.
        if ( _MessageObject != null && _ButtonClickedMessage.Length > 0)
        {
             _MessageObject.SendMessage( _ButtonClickedMessage, item, SendMessageOptions.DontRequireReceiver );
        }

        // Unity defers Destroy to the end of the frame, and SendMessage calls run immediately, so
        // the messages above have already been handled.
        if ( mDestroyOnClick )
        {
            UnityEngine.Object.Destroy( gameObject );
        }
    }

    public override void Update()
    {
        // While waiting, base.Update is skipped entirely. Once RsResourceManager.pLevelLoading
        // turns false, LoadStartupLevel runs; it clears this flag and disables the component.
        if (mWaitForLoadComplete)
        {
            if (!RsResourceManager.pLevelLoading)
            {
                LoadStartupLevel();
            }

            return;
        }

        base.Update();

        if (mHoldExclusive)
        {
            // Takes exclusivity back whenever it was cleared or another interface holds it, and
            // dims the rest with half-transparent grey.
            if (_GlobalExclusiveInt == null || _GlobalExclusiveInt != this)
            {
                UiInterface.SetExclusive(this, new Color(0.5f, 0.5f, 0.5f, 0.5f));
            }
        }
    }

    /// <summary>
    /// Each button is optional, and a missing item is skipped.
    /// </summary>
    public void SetButtonVisibility( bool inYesBtn, bool inNoBtn, bool inOKBtn, bool inCloseBtn)
    {
        UiItem button = FindItem("YesBtn");
        if (button != null)
        {
            button.SetVisibility(inYesBtn);
        }

        button = FindItem("NoBtn");
        if (button != null)
        {
            button.SetVisibility( inNoBtn );
        }

        button = FindItem("OKBtn");
        if (button != null)
        {
            button.SetVisibility( inOKBtn );
        }

        button = FindItem("CloseBtn");
        if (button != null)
        {
            button.SetVisibility(inCloseBtn);
        }
    }

    public void SetTitle( string inText )
    {
        UiText text = (UiText)FindItem("TxtTitle");
        if (text != null)
        {
            text.SetText( inText );
        }
    }

    /// <summary>
    /// Requires a TxtDialog item that is a UiText; there is no null check here, unlike SetTitle.
    /// </summary>
    public void SetText( string inText, bool interactive = false )
    {
        UiText text = (UiText)FindItem("TxtDialog");
        text.SetText(inText);
        text.SetInteractive(interactive);
    }

    public void SetTextByID( int inTextID, string defaultText, bool interactive = false )
    {
        UiText text = (UiText)FindItem("TxtDialog");
        text.SetTextByID(inTextID, defaultText);
        text.SetInteractive(interactive);
    }

    /// <summary>
    /// Requires an AniImage item; the image is made visible as well as set.
    /// </summary>
    public void SetImage( Texture img )
    {
        UiItem image = FindItem( "AniImage" );

        image.SetTexture( img );
        image.SetVisibility( true );
    }

    public void SetUiItemText( string itemName, string itemText )
    {
        UiItem textDialog = FindItem( itemName );

        textDialog.SetText( itemText );
    }
    /// <summary>
    /// inArgs holds the message text at index 0 and the dialog GameObject at index 1. The settings
    /// go to that object's UiGenericDB, not to this instance, but the Retry label comes from this
    /// instance's _StrRetry. The OK button must be a UiText for the label to be set.
    /// </summary>
    public void ShowConnectionErrorDB(object[] inArgs)
    {
        string txtMessage = (string)inArgs[0];
        GameObject inMsgObj = (GameObject)inArgs[1];

        UiGenericDB uiErrorDB = inMsgObj.GetComponent<UiGenericDB>();
        UiInterface.SetExclusive(uiErrorDB, new Color(0.5f, 0.5f, 0.5f, 0.5f));
        uiErrorDB.SetButtonVisibility(false, false, true, false);
        uiErrorDB.pHoldExclusive = true;
        UiText uiitemOkBtn = uiErrorDB.FindItem("OKBtn") as UiText;
        uiitemOkBtn.SetText(_StrRetry);
        // The dialog targets its own GameObject, so its OK click calls its own
        // OnConnectionErrorDBOk.
        uiErrorDB._MessageObject = inMsgObj;
        uiErrorDB._OKMessage = "OnConnectionErrorDBOk";

        uiErrorDB.SetText(txtMessage, false);
        uiErrorDB.SetPriority(1);
    }

    /// <summary>
    /// Restores the game now, or, while a level is loading, hides the dialog and leaves Update to
    /// call LoadStartupLevel once loading ends.
    /// </summary>
    public void OnConnectionErrorDBOk()
    {
        if (!RsResourceManager.pLevelLoading)
        {
            LoadStartupLevel();
        }
        else
        {
            SetVisibility(false);
            mWaitForLoadComplete = true;
        }
    }

    /// <summary>
    /// Disables this component so its Update stops, sets time scale back to 1, releases the
    /// exclusive lock, removes the load screen and calls DisableAllScripts with false.
    /// </summary>
    void LoadStartupLevel()
    {
        mWaitForLoadComplete = false;
        enabled = false;
        Time.timeScale = 1.0f;

        UiInterface.SetExclusive(null, null);
        RsResourceManager.DestroyLoadScreen();
        UtUtilities.DisableAllScripts(false);
    }

    /// <summary>
    /// Drops the reference to the message target after the base cleanup.
    /// </summary>
    public override void OnDestroy()
    {
        base.OnDestroy();

        _MessageObject = null;
    }
}
