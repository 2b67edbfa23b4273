/// <summary>
/// Edits and posts a user's status message in one of two modes chosen by UserInfo.pOpenChat: free
/// text in an open edit box, or a phrase picked from an XML phrase list and posted as its numeric
/// ID. Typing in phrase mode fills the drop-down with phrases starting with the typed text, and
/// selecting one sets mPhraseID. Posting locks the UI, starts a timeout and hands the content to
/// _StatusUI, whose reply arrives through OnPostSuccessful or OnPostFailed; each shows a dialog
/// whose OK calls OnCloseDB to unlock. OnOpenUI must run before the click and text methods, since
/// it picks mEditBox.
/// </summary>
public class UiUserStatusPost : UiDropDownEdit
{
    public UiProfileStatus _StatusUI;
    public int _MaxCharacters = 80;
    public float _TimeoutDuration = 15;
    public LocaleString _TimeoutText = new LocaleString("Message cannot be posted at this time.");
    public LocaleString _MessageTooLongText = new LocaleString( "That phrase doesn't fit." );
    public LocaleString _PostSucceededText = new LocaleString( "Message posted." );
    public LocaleString _PostFailedText = new LocaleString( "Message cannot be posted at this time." );
    public LocaleString _PostBlockedText = new LocaleString( "This message has been blocked." );
    public UnityEngine.TextAsset _PhraseList; // XML file containing phrases
    public LocaleString _NoMatchesText = new LocaleString( "(No matches found.)" );

    UiItem mPhrasesBtn;
    UiItem mPostBtn;
    UiItem mClearBtn;
    UiItem mTxtCount;
    UiEditBox mEditPhrase; // Phrase status box
    UiEditBox mEditOpen; // Open status box
    /// <summary>
    /// Set by OnOpenUI to whichever box the current mode shows; null before that.
    /// </summary>
    UiEditBox mEditBox; // the status box

    UiPhraseListMenu mPhraseListMenu;
    UiItem mBkgPhraseList;
    UiItem mAniCursor;

    /// <summary>
    /// The one result dialog currently shown, if any; replaced by each new dialog and destroyed by
    /// OnCloseDB.
    /// </summary>
    UnityEngine.GameObject mUiGenericDB;
    public PhraseList mPhraseList;
    /// <summary>
    /// Chosen phrase's ID; 0 is the value OnOpenUI and the clear button restore.
    /// </summary>
    int mPhraseID = 0;
    /// <summary>
    /// Text the box held before a click cleared it; ProcessFocusLost compares against it and, in
    /// open chat, puts it back into an emptied box.
    /// </summary>
    string mOldStatusText = string.Empty;
    /// <summary>
    /// While true, Update compares the time since mRecordedTime against _TimeoutDuration.
    /// </summary>
    bool mIsCheckTimeout = false;
    float mRecordedTime;

    public void OnSetVisibility(bool t)
    {
        SetVisibility(t);
    }

    public override void Initialize()
    {
        base.Initialize();

        mPhrasesBtn = FindItem( "PhrasesBtn" );
        mPostBtn = FindItem( "PostBtn" );
        mClearBtn = FindItem( "ClearBtn" );
        mTxtCount = FindItem( "TxtCount" );
        mEditPhrase = (UiEditBox) FindItem( "EditMessagePhrase" );
        mEditOpen = (UiEditBox) FindItem( "EditMessageOpen" );
        mAniCursor = FindItem( "AniCursor" );

        // The phrase box limit later shrinks in ProcessDropDownSelection and is restored to this
        // full value on clearing.
        mEditPhrase.SetMaxNumCharacters(_MaxCharacters);
        mEditOpen.SetMaxNumCharacters(_MaxCharacters);
        mEditOpen.SetConstrainHeight(true);

        // Create phrase list.
        using (System.IO.StringReader reader = new System.IO.StringReader( _PhraseList.text ))
        {
            System.Xml.Serialization.XmlSerializer ser = 
                new System.Xml.Serialization.XmlSerializer( typeof( PhraseList ) );
            // Parses the XML text into a PhraseList and sorts its phrases with PhraseListComparer;
            // the sorted array is shared with the phrase menu below.
            mPhraseList = (PhraseList) ser.Deserialize( reader );
            System.Array.Sort<MessagePhrase>( mPhraseList.Phrases, new PhraseListComparer() );
        }

        mPhraseListMenu = GetComponent<UiPhraseListMenu>();
        mPhraseListMenu.pPhraseList = mPhraseList;
        mBkgPhraseList = FindItem("BkgPhraseList");

    }

    public void OnOpenUI()
    {
        mPhraseID = 0;
        // Phrase controls show only outside open chat; open chat shows only the free-text box.
        mPhrasesBtn.SetVisibility(!UserInfo.pOpenChat);
        if (mTxtCount != null) mTxtCount.SetText( "0/" + _MaxCharacters );
        mEditPhrase.SetVisibility(!UserInfo.pOpenChat);
        mEditOpen.SetVisibility(UserInfo.pOpenChat);
        mEditPhrase.SetText( string.Empty );
        mEditOpen.SetText( string.Empty );
        // Post stays disabled until a selection or non-blank text enables it.
        mPostBtn.Disable();

        mEditBox = UserInfo.pOpenChat? mEditOpen : mEditPhrase;

        //reset inputs
        UnityEngine.Input.ResetInputAxes();
    }

    public override void ProcessClicked(UiItem item)
    {
        UiInterface.MarkInputProcessed();

        // Clicking a non-empty box saves its text and clears it; ProcessFocusLost can put the
        // saved text back.
        if (item == mEditBox)
        {
            if (mEditBox.GetText() != string.Empty)
            {
                mOldStatusText = mEditBox.GetText();
                mEditPhrase.SetMaxNumCharacters( _MaxCharacters ); // Restore to full length.
                mEditBox.SetText( string.Empty );
                if (mTxtCount != null) mTxtCount.SetText( "0/" + _MaxCharacters );
                mPostBtn.Disable();
            }
        }
        else if (item == mPostBtn)
        {
            // Guests get a membership prompt instead of a post.
            if (LoginManager.pInstance._IsPlayAsGuestChecked == true)
            {
                mEditBox.SetText(string.Empty); 
                UiProfile.pInstance.ShowBecomeAMemberMessage();
            }
            else
            {
                string content = string.Empty;
                // Open chat posts the typed text; phrase mode posts the phrase ID as text, e.g.
                // phrase 42 is sent as "42".
                if (UserInfo.pOpenChat)
                {
                    content = mEditBox.GetText();
                }
                else
                {
                    content = mPhraseID.ToString();
                }
                UiCursorManager.SetDefaultCursor( "Loading" );
                // The lock lasts until OnCloseDB; the timeout is stopped by either reply handler
                // or by Update once it fires.
                UiInterface.SetExclusive( this );
                SetInteractive( false ); // disable while communicating over services
                CheckForTimeout(true);
                _StatusUI.OnPostMessage( this, content );
            }
            
        }
        else if (item == mPhrasesBtn)
        {
            if (LoginManager.pInstance._IsPlayAsGuestChecked == true)
            {
                UiProfile.pInstance.ShowBecomeAMemberMessage();
            }
            else
            {
                if (mIsOpen)
                {
                    CloseDropDown();
                }
                
                if ( !mPhraseListMenu._Visible )
                {
                    mBkgPhraseList.SetVisibility(true);
                    mPhraseListMenu.Show(true);
                    //reset inputs
                    UnityEngine.Input.ResetInputAxes();
                }
            }
            
        }
        else if (item == mClearBtn)
        {
            mPhraseID = 0;
            mEditPhrase.SetMaxNumCharacters(_MaxCharacters); // Restore to full length.
            mEditBox.SetText( string.Empty );
            if (mTxtCount != null) mTxtCount.SetText( "0/" + _MaxCharacters );
            mPostBtn.Disable();
        }
        else if ( item == mBkgPhraseList && !mPhraseListMenu.IsDragging() )
        {
            mBkgPhraseList.SetVisibility(false);
            mPhraseListMenu.Show( false );
            
        }

        base.ProcessClicked( item );
    }

    public void SetFocusOnBox()
    {
        // Reuses the edit-box click path, which also clears any text in the box.
        ProcessClicked(mEditBox);
    }

    public bool IsValidTextOnBox()
    {
       // Whitespace-only text counts as empty, and a hidden box is never valid.
       string status =  mEditBox.GetText().Trim();
       return !string.IsNullOrEmpty( status ) && mEditBox.IsVisible();
    }

    public void SetPhraseID(int phraseID )
    {
        mPhraseID = phraseID;
    }

    public void SetTextToBox(string content)
    {
        mEditBox.SetFocus( false ); // Set focus to false to ensure box doesn't have focus so it will 
        // reclaim focus with SetFocus call in UiEditBox.SetText.
        mEditBox.SetText(content);
        if (mTxtCount != null) mTxtCount.SetText(content.Length + "/" + _MaxCharacters );
    }

    public string GetPhrase( string phraseID )
    {
        // int.Parse throws FormatException for non-numeric input; an unknown ID returns an empty
        // string.
        int phraseIDInt = int.Parse( phraseID );
        foreach (MessagePhrase p in mPhraseList.Phrases)
        {
            if ( p.ID == phraseIDInt ) return p.Text;
        }
        return string.Empty;
    }

    public string GetPhrase()
    {
        // Looks up the current mPhraseID; empty when no phrase has that ID.
        foreach (MessagePhrase p in mPhraseList.Phrases)
        {
            if (p.ID == mPhraseID) return p.Text;
        }
        return string.Empty;
    }

    public void OnCloseDB()
    {
        if (mUiGenericDB != null)
        {
            Destroy(mUiGenericDB);
            mUiGenericDB = null;
        }

        UiInterface.SetExclusive();
        // Undoes the SetInteractive(false) set when posting.
        SetInteractive(true);
    }

    public void OnPostSuccessful( MessageBoardPostResult result )
    {
        if (mTxtCount != null) mTxtCount.SetText( "0/" + _MaxCharacters );
        mPostBtn.Disable();

        if (mUiGenericDB != null) Destroy(mUiGenericDB); // The timeout dialog, when the reply came after it.
        mUiGenericDB = UnityEngine.Object.Instantiate(RsResourceManager.LoadAssetFromResources("PfUiGenericDBSmSocial")) as UnityEngine.GameObject;
        UiGenericDB uiDB = mUiGenericDB.GetComponent<UiGenericDB>();
        uiDB._MessageObject = this.gameObject;
        uiDB._OKMessage = "OnCloseDB";
        uiDB.SetTextByID(_PostSucceededText._ID, _PostSucceededText._Text);
        uiDB.SetButtonVisibility(false, false, true, false);
        UiInterface.SetExclusive(uiDB, _MaskColor);

        CheckForTimeout(false);
    }

    public void OnPostFailed( MessageBoardPostResult result )
    {
        if (mUiGenericDB != null) Destroy(mUiGenericDB); // The timeout dialog, when the reply came after it.
        mUiGenericDB = UnityEngine.Object.Instantiate(RsResourceManager.LoadAssetFromResources("PfUiGenericDBSmSocial")) as UnityEngine.GameObject;
        UiGenericDB uiDB = mUiGenericDB.GetComponent<UiGenericDB>();
        uiDB._MessageObject = this.gameObject;
        uiDB._OKMessage = "OnCloseDB";
        // ErrorID 2 is handled as blocked: the open box is cleared and the blocked text shown; any
        // other ID shows the generic failure text.
        if (result.ErrorID == 2)
        {
            mEditOpen.SetText(string.Empty);
            uiDB.SetTextByID(_PostBlockedText._ID, _PostBlockedText._Text);
        }
        else
        {
            uiDB.SetTextByID(_PostFailedText._ID, _PostFailedText._Text);
        }
        uiDB.SetButtonVisibility(false, false, true, false);
        UiInterface.SetExclusive(uiDB, _MaskColor);

        CheckForTimeout(false);
    }

    public void ShowErrorDialog()
    {
        UiCursorManager.SetDefaultCursor( "Arrow" );
        // Shown by Update when no reply arrives within _TimeoutDuration seconds.
        mUiGenericDB = UnityEngine.Object.Instantiate(RsResourceManager.LoadAssetFromResources("PfUiGenericDBSmSocial")) as UnityEngine.GameObject;
        UiGenericDB uiDB = mUiGenericDB.GetComponent<UiGenericDB>();
        uiDB._MessageObject = this.gameObject;
        uiDB._OKMessage = "OnCloseDB";
        uiDB.SetTextByID(_TimeoutText._ID, _TimeoutText._Text);
        uiDB.SetButtonVisibility(false, false, true, false);
        UiInterface.SetExclusive(uiDB, _MaskColor);
    }

    private void CheckForTimeout(bool isStart)
    {
        if (isStart)
        {
            mRecordedTime = UnityEngine.Time.time;
            mIsCheckTimeout = true;
        }
        else
        {
            mRecordedTime = 0;
            mIsCheckTimeout = false;
        }
    }

    public override void ProcessFocusLost(UiItem item, bool enterHit)
    {
        base.ProcessFocusLost(item, enterHit);
        string currentStatus = item.GetText().Trim();
        // Reacts only when the text differs from what was saved at the last clearing click.
        if (mOldStatusText != currentStatus)
        {
            if (!UserInfo.pOpenChat)
            {
                // Enter with exactly one suggestion equal to the typed text, ignoring case,
                // selects that phrase.
                if (enterHit && mDropDownMenu.GetNumItems() == 1 &&
                    item.GetText().Equals(mDropDownMenu.FindItemAt( 0 ).GetText(), System.StringComparison.CurrentCultureIgnoreCase))
                {
                    ProcessDropDownSelection(mDropDownMenu.FindItemAt(0));
                    CloseDropDown();
                    return;
                }

                // Phrase mode never keeps free text: the box reverts to the current phrase, or to
                // empty if none matches mPhraseID.
                item.SetText( GetPhrase() ); // Restore to old phrase
                mOldStatusText = string.Empty;
                if (mTxtCount != null) mTxtCount.SetText( item.GetText().Length + "/" + _MaxCharacters );
            }
            else if (string.IsNullOrEmpty( currentStatus))
            {
                // Open chat: an emptied box gets its saved text back.
                item.SetText(mOldStatusText);
            }

            currentStatus = item.GetText().Trim();
            if (!string.IsNullOrEmpty( currentStatus ))
            {
                // Post is enabled only when something non-blank remains.
                mPostBtn.Enable();
            }
        }

    }

    public override void ProcessDropDownSelection(UiItem item)
    {
        string sel = item.GetText();
        mEditBox.SetText( sel );
        // The item's integer user data is the phrase ID stored by AddPhrases.
        mPhraseID = item.GetUserDataInt();

        // Example: with _MaxCharacters 80, a 30-character phrase shows "30/80" and leaves the
        // phrase box a limit of 50; a 95-character one shows "80/80" and a limit of 0.
        int lengthSoFar = sel.Length;
        if( lengthSoFar > _MaxCharacters )
        {
            lengthSoFar = _MaxCharacters; // Limit text
        }
        if (mTxtCount != null) mTxtCount.SetText( lengthSoFar + "/" + _MaxCharacters );
        mEditPhrase.SetMaxNumCharacters( _MaxCharacters - lengthSoFar );
        if ( mPhraseListMenu != null && mPhraseListMenu._Visible)
        {
            mBkgPhraseList.SetVisibility(false);
            mPhraseListMenu.Show( false );
        }
        mPostBtn.Enable();

    }

    public override void Update()
    {
        base.Update();
        // All per-frame work, the timeout check included, runs only while visible.
        if (_Visible == true)
        {
            if (UserInfo.pOpenChat)
            {
                if (mTxtCount != null) mTxtCount.SetText( mEditBox.GetText().Length + "/" + _MaxCharacters );
                // Post is disabled for blank or whitespace-only text.
                mPostBtn.SetDisabled( mEditBox.GetText().Trim().Length == 0);

                if (mAniCursor != null && mAniCursor.IsMobilePlatform())
                {
                    // On mobile the animated cursor shows only while the box is focused and empty.
                    mAniCursor.SetVisibility(mEditBox.HasFocus() && mEditBox.GetText().Length == 0);
                }
            }
            // Clearing the flag right after ensures the timeout dialog opens once per post.
            if (mIsCheckTimeout && (UnityEngine.Time.time - mRecordedTime) > _TimeoutDuration)
            {
                ShowErrorDialog();
                mIsCheckTimeout = false;
            }
        }
    }

    public override void ProcessEditChanged(string text)
    {
        int lengthSoFar = text.Length;
        if (lengthSoFar > _MaxCharacters) lengthSoFar = _MaxCharacters; // Limit text.
        if (mTxtCount != null) mTxtCount.SetText( lengthSoFar + "/" + _MaxCharacters ); // Update text.
        // The drop-down is rebuilt from scratch on every edit.
        mDropDownMenu.ClearItems(); // Clear out existing phrases.
        if (text.Length > 0)
            AddPhrases( text, mPhraseList.Phrases );

        // An empty box also lands here, since no phrases are added for it.
        if (mDropDownMenu.GetNumItems() == 0) // Nothing matched. 
        {
            // Get text phrase template and display "no matches" text.
            UiItem template = DuplicateItem( "TxtPhrase" );
            template.SetVisibility( true );
            // Not interactive, so the placeholder cannot be picked as a phrase.
            template.SetInteractive( false );
            template.SetTextByID( _NoMatchesText._ID, _NoMatchesText._Text );
            mDropDownMenu.AddItem( template );
        }
    }

    public void AddPhrases(string text, MessagePhrase[] phrases)
    {
        foreach( MessagePhrase p in phrases )
        {
            // Case-insensitive prefix match under the current culture; removed phrases are
            // skipped.
            if (p.Removed == false && p.Text.StartsWith( text, System.StringComparison.CurrentCultureIgnoreCase ))
            {
                UiItem template = DuplicateItem( "TxtPhrase" );
                template.SetVisibility( true );
                template.SetText( p.Text );
                // The ID travels with the item so ProcessDropDownSelection can set mPhraseID.
                template.SetUserDataInt( p.ID );
                mDropDownMenu.AddItem( template );
            }
        }        
    }

    public void EnableEdit( bool t )
    {
        // The box accepts typing only in open chat; in phrase mode it stays non-interactive even
        // when t is true.
        mEditBox.SetInteractive( UserInfo.pOpenChat && t );
        mPhrasesBtn.SetVisibility( t );
        mPostBtn.SetVisibility( t );
        mClearBtn.SetVisibility( t );
        if (mTxtCount != null) mTxtCount.SetVisibility( t );
    }
}
