/*
 * Drives a three-part name picker whose three scroll menus are filled from one display-name list.
 * That list arrives from a resource file on the first Update and from the web service each time
 * the interface is shown. PopulateDisplayNames splits it by Ordinal across the menus with blank
 * padding, picks random names and enables input. Scrolling, sliders and entry clicks rebuild the
 * combined name from each menu's selection slot. The check button sends the three chosen IDs to
 * the web service, and a completed reply or a close click sets the flag returned by
 * IsUsernameSelected.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

using UnityEngine;

[AddComponentMenu("BRIMENIX/UI/Username")]
[RequireComponent(typeof(CoIdleManager))]
public class UiUsernameMain : UiInterface
{
	public int _CategoryID = 0;
	public AudioClip _IntroClip;
    public int _NoNameTextID = 0;
    /// <summary>
    /// Label of the "none" entry in the second menu; refreshed from the string table in
    /// PopulateDisplayNames and compared by the name builders to drop a part.
    /// </summary>
    public string _NoNameText = "None";
    public int _ChangeNameConfirmDialogTxtID = 0;
    public string _ChangeNameConfirmDialogTxt = "Are you sure you want to change your name?";
    public Color _MaskColor = new Color(0.5f,0.5f,0.5f,0.5f);
    public GameObject _DlgBoxUI = null;

    /// <summary>
    /// Set when a name is confirmed; this class never clears it.
    /// </summary>
    public static bool mIsNameChanged = false;

	private UiUsernameFirstMenu		mUiFirstnameMenu = null;
	private UiUsernameSecondMenu	mUiSecondnameMenu = null;
	private UiUsernameThirdMenu		mUiThirdnameMenu = null;

	/// <summary>
	/// Becomes true on a completed SET_DISPLAYNAME reply, a close click, or when the name cannot be
	/// sent; NameChanger polls it to close the picker.
	/// </summary>
	private bool					mUsernameSelected = false;
	private UiText					mUsername = null;
	private CoIdleManager			mCoIdleManager = null;
	private GameObject				mUiGenericDB = null;
	/// <summary>
	/// Latest list from either source, null until one arrives; SetSavedUserName needs it to scroll
	/// the menus to a saved name.
	/// </summary>
	private DisplayNameList			mNamesList = null;
	/// <summary>
	/// Makes Update request the names resource only once.
	/// </summary>
	private bool					mLoadNames = false;

    private UiItem                  mAniDropFirst = null;
    private UiItem                  mAniDropSecond = null;
    private UiItem                  mAniDropThird = null;

    private UiItem                  mFirstName = null;
    private UiItem                  mSecondName = null;
    private UiItem                  mThirdName = null;

    /// <summary>
    /// Seconds between repeated scrolls while a scroll button is held; read by
    /// UiUsernameMenuBase.OnScroll.
    /// </summary>
    public float                  _ScrollUpdateTime = 1.0f;
    public string                   _DisplayNamesResName = "RS_CONTENT/AvatarDisplayNames.xml";

    public bool		IsUsernameSelected()
	{
		return mUsernameSelected;
	}

	public string GetUserNameSelected()
	{
		return mUsername.GetText();
	}

	#region UnityFunctions

	public override void Initialize()
	{
		// The inspector value of this prompt is replaced before setup, so the dialog always shows
		// this text unless a string-table ID overrides it.
		_ChangeNameConfirmDialogTxt = "Are you sure of the name selected ?";

		base.Initialize();

        mAniDropFirst = FindItem("AniDropFirst");
        mAniDropSecond = FindItem("AniDropSecond");
        mAniDropThird = FindItem("AniDropThird");

        mFirstName = FindItem("TxtFirstName");
        mSecondName = FindItem("TxtSecondName");
        mThirdName = FindItem("TxtThirdName");

		// Input stays off with a loading cursor until PopulateDisplayNames has filled the menus.
		SetInteractive(false);
		UiCursorManager.SetDefaultCursor("Loading", true);

		// The menus must be looked up before ToggleMenu uses them below.
		InitUIcomponenets();

		mCoIdleManager = GetComponent<CoIdleManager>();

        // All three menus start hidden.
        ToggleMenu("CLOSE_ALL_MENUS");
	}


	/// <summary>
	/// Called when the display names resource has been loaded
	/// </summary>
	/// <param name="inURL">The resource name that was requested</param>
	/// <param name="inEvent">The load event - as in was the download completed??</param>
	/// <param name="inProgress">The percentage of the file downloaded so far</param>
	/// <param name="inFile">The actual returned data - the display names xml</param>
	public void DisplayNamesBundleReady(string inURL, RsResourceLoadEvent inEvent, float inProgress, object inFile)
	{
		// The name list arrives both from this resource and from the web service; each arrival
		// fills the menus anew.
		if(inEvent == RsResourceLoadEvent.COMPLETE && inURL == _DisplayNamesResName)
        {
			// The file is parsed with the same XML deserializer used for web-service results.
			string xmlStr = ((string)inFile);
			DisplayNameList NameList = WsWebService.ServiceCall.ProcessResultValue<DisplayNameList>(xmlStr);

			mNamesList = NameList;
			if(NameList != null)
				PopulateDisplayNames(NameList);
		}
	}

	void InitUIcomponenets()
	{
		mUiFirstnameMenu	= GetComponent<UiUsernameFirstMenu>();
		mUiSecondnameMenu	= GetComponent<UiUsernameSecondMenu>();
		mUiThirdnameMenu	= GetComponent<UiUsernameThirdMenu>();
		
		mUsername = (UiText)FindItem("TxtUsername");
	}

	/// <summary>
	/// One shared empty-named object pads all three menus. The blanks let the selection slot, two
	/// rows below the top, reach both the first and the last real names.
	/// </summary>
	private void AddBlankEntries(int NumEntries)
	{
		for(int i = 0; i<NumEntries; i++)
		{
			DisplayName dn = new DisplayName();
			dn.Name = string.Empty;

			mUiFirstnameMenu.AddUserData(dn);
			mUiSecondnameMenu.AddUserData(dn);
			mUiThirdnameMenu.AddUserData(dn);
		}
	}

	void ServiceEventHandler(WsServiceType	inType, WsServiceEvent inEvent, float inProgress, object inObject, object inUserData)
	{
		// Only completed service events are handled.
		if ( inEvent != WsServiceEvent.COMPLETE )
			return;
		
		switch ( inType )
		{
			case WsServiceType.SET_DISPLAYNAME:
				mUsernameSelected = true;
				break;
			case WsServiceType.GET_AVATAR:
				AvatarData data = (AvatarData)inObject;
				if (data != null)
				{
					// Copies the returned avatar Id into the shared avatar instance.
					AvatarData.pInstance.Id = data.Id;
				}
				break;
			case WsServiceType.GET_DISPLAYNAME_BYCATEGORY:
			case WsServiceType.GET_DISPLAYNAME:
				DisplayNameList NamesList = (DisplayNameList)inObject;
				mNamesList = NamesList;
				// A null list is still stored, so SetSavedUserName stops matching names, but the
				// menus keep their entries.
				if(NamesList == null)
					return;

				PopulateDisplayNames(NamesList);
				break;
			
		}
	}

	public void PopulateDisplayNames(DisplayNameList NamesList)
	{
		mUiFirstnameMenu.ClearUserData();
		mUiSecondnameMenu.ClearUserData();
		mUiThirdnameMenu.ClearUserData();
		// Two leading blanks in each menu put the first real entry at index 2, the selection slot
		// when the top index is 0.
		AddBlankEntries(2);

		DisplayName dn = new DisplayName();

        _NoNameText = StringTable.GetStringData(_NoNameTextID, _NoNameText);  

        dn.Name = _NoNameText;
        dn.DisplayNameID = 0;
		
		// Only the second menu gets a "none" entry, placed right after its blanks, so its top
		// index 0 selects no middle part.
		mUiSecondnameMenu.AddUserData(dn);
		
		// Split the names into three different namesets
		// 
		for(int i = 0; i < NamesList.Count; i++)
		{
			DisplayName _dn = new DisplayName();
			_dn.Name = NamesList[i].Name;
			_dn.Ordinal = NamesList[i].Ordinal;
            _dn.DisplayNameID = NamesList[i].DisplayNameID;
			// Names whose ordinal is not 1, 2 or 3, or is missing, go into no menu.
			switch(_dn.Ordinal)
			{
			case 1:
				mUiFirstnameMenu.AddUserData(_dn);
				break;
			case 2:
				mUiSecondnameMenu.AddUserData(_dn);
				break;
			case 3:
				mUiThirdnameMenu.AddUserData(_dn);
				break;
			}
		}

		// Trailing blanks: with 5 items per page, 2 are added, so the last real name can reach the
		// selection slot.
		AddBlankEntries(mUiFirstnameMenu.GetNumItemsPerPage() - 3);

        // update the display of names randomly
        //
        OnRandomSelection();

		// The intro clip and idle behaviour start only when an idle manager is found.
		if(mCoIdleManager != null)
		{
            SnChannel.Play( _IntroClip, "VO_Pool", false );
			mCoIdleManager.StartIdles();
		}
		SetInteractive(true);
		UiCursorManager.SetDefaultCursor("Arrow", true);

	}

	public override void Update() 
	{
		base.Update();

		// The resource is requested once, on the first frame.
		if(mLoadNames == false)
		{
			mLoadNames = true;
			RsResourceManager.Load(_DisplayNamesResName, new RsResourceEventHandler(this.DisplayNamesBundleReady));
		}
	}

    public void UpdateDisplay()
    {
        string first = mUiFirstnameMenu.GetNameUnderSelection();
        string second = mUiSecondnameMenu.GetNameUnderSelection();
        string third = mUiThirdnameMenu.GetNameUnderSelection();

        string unstr = string.Empty;

        // Later rules override earlier ones: with first "A", second "B" and third "c", the name is
        // "A Bc"; with the second set to none it is "A c"; with the third set to none it is "A B";
        // with both set to none it is "A".
        if (second == _NoNameText)
        {
            unstr = first + " " + third;
        }

        if (third == _NoNameText)
        {
            unstr = first + " " + second;
        }

        if (second == _NoNameText && third == _NoNameText)
        {
            unstr = first;
        }

        if (second != _NoNameText && third != _NoNameText)
        {
            // Middle and last parts are joined with no space, which SetNameSelection relies on
            // when it splits a saved name by suffix.
            unstr = first + " " + second + third;
        }


        mUsername.SetText(unstr);

        SetDisplay(first, second, third);
    }


    public void SetSelection()
    {

        string first = mUiFirstnameMenu.GetNameUnderSelection();
        // A hidden menu uses the text already shown for its part, so only the open menu changes
        // the name.
        if (!mUiFirstnameMenu.IsVisible())
        {
            first = mFirstName.GetText();
        }
        
        string second = mUiSecondnameMenu.GetNameUnderSelection();
        if (!mUiSecondnameMenu.IsVisible())
        {
            second = mSecondName.GetText();
        }

        string third = mUiThirdnameMenu.GetNameUnderSelection();
        if (!mUiThirdnameMenu.IsVisible())
        {
            third = mThirdName.GetText();
        }

        string unstr = string.Empty;

        if (second == _NoNameText )
        {
            unstr = first + " " + third; 
        }

        if (third == _NoNameText)
        {
            unstr = first + " " + second; 
        }

        if (second == _NoNameText && third == _NoNameText)
        {
            unstr = first;
        }

        if (second != _NoNameText && third != _NoNameText)
        {
            unstr = first + " " + second + third;
        }


        mUsername.SetText(unstr);

        SetDisplay(first, second, third);
    }

	private void SetDisplay(string first, string second, string third)
	{
		mFirstName.SetText(first);
		mSecondName.SetText(second);
		mThirdName.SetText(third);
	}

	/// <summary>
	/// Scrolls each of the three name menus to a random entry and refreshes the displayed name.
	/// </summary>
	public void OnRandomSelection()
	{
		int megaindex = 0;


        // Number of padding entries: 2 leading plus perPage−3 trailing, using the first menu's
        // page size for all three. With 10 first names and 5 per page, the menu has 14 entries,
        // scid is 4, and the top index falls in 0 to 9, so the slot at top+2 lands on one of the
        // 10 names. The second menu's range also includes its "none" entry.
        int scid = 2 + (mUiFirstnameMenu.GetNumItemsPerPage() - 3);

		// Select Random from First Name Category
		megaindex = UnityEngine.Random.Range(0, mUiFirstnameMenu.GetNumItems() - scid);
		mUiFirstnameMenu.SetTopItemIdx(megaindex);

		// Select Random from Second Name Category
		megaindex = UnityEngine.Random.Range(0, mUiSecondnameMenu.GetNumItems() - scid);
		mUiSecondnameMenu.SetTopItemIdx(megaindex);

		// Select Random from Third Name Category
		megaindex = UnityEngine.Random.Range(0, mUiThirdnameMenu.GetNumItems() - scid);
		mUiThirdnameMenu.SetTopItemIdx(megaindex);


        UpdateDisplay();
	}
	
	/// <summary>
	/// Each press forwards to OnScroll, where up is 1 and down is −1; OnScroll decides whether
	/// enough hold time has passed to scroll.
	/// </summary>
	public override void ProcessMouseDown(UiItem item) 
	{
		string _itemname = item.GetName();
		
		if(_itemname == "FirstScrollUpBtn")
		{
			mUiFirstnameMenu.OnScroll(1);
		}
		else if(_itemname == "FirstScrollDownBtn")
		{
			mUiFirstnameMenu.OnScroll(-1);
		}
		else if(_itemname == "SecondScrollUpBtn")
		{
			mUiSecondnameMenu.OnScroll(1);
		}
		else if(_itemname == "SecondScrollDownBtn")
		{
			mUiSecondnameMenu.OnScroll(-1);
		}
		else if(_itemname == "ThirdScrollUpBtn")
		{
			mUiThirdnameMenu.OnScroll(1);
		}
		else if(_itemname == "ThirdScrollDownBtn")
		{
			mUiThirdnameMenu.OnScroll(-1);
		}
	}

	public override void ProcessClicked(UiItem item) 
	{
		base.ProcessClicked(item);

        // Any click stops the voice pool.
        SnChannel.StopPool("VO_Pool");

		string _itemname = item.GetName();
			
		if(_itemname == "CloseBtn")
		{
			mUsernameSelected = true;
        }
		
		if(_itemname == "RandomizeBtn")
		{
			ToggleMenu("CLOSE_ALL_MENUS");
			OnRandomSelection();
        }
			
		if(_itemname == "CheckBtn")
		{
            // The check button confirms directly, without going through
            // ShowChangeNameConfirmDialog.
            OnChangeNameConfirmDialogYes();
		}
			
		if(_itemname == "HelpBtn")
		{
			mCoIdleManager.OnIdlePlay();
		}

		if(_itemname == "BtnFirstName" || _itemname == "BtnSecondName" || _itemname == "BtnThirdName")
		{
			// The three part buttons toggle their own menu and close the other two.
			ToggleMenu(_itemname);
		}
	}

    public override void OnSliderChanged(UiSliderBar item, float newVal)
    {
        base.OnSliderChanged(item, newVal);

        SetSelection();
    }

    public void SetUserNameData()
    {
        // Sending needs a known display-name ID and a selected record in all three menus;
        // otherwise, or when offline, the picker closes without saving.
        if ((UserInfo.pDisplayNameID != -1) && (mUiFirstnameMenu.GetSelectedDisplayNameData() != null) && (mUiSecondnameMenu.GetSelectedDisplayNameData() != null) && (mUiThirdnameMenu.GetSelectedDisplayNameData() != null))
        {
            if (Application.internetReachability != NetworkReachability.NotReachable)
            {
                WsWebService.SetDisplayName(UserInfo.pDisplayNameID, mUiFirstnameMenu.GetSelectedDisplayNameData().DisplayNameID.Value, mUiSecondnameMenu.GetSelectedDisplayNameData().DisplayNameID.Value, mUiThirdnameMenu.GetSelectedDisplayNameData().DisplayNameID.Value, ServiceEventHandler, null);
                // The local name updates immediately, while mUsernameSelected waits for the
                // service reply.
                UserInfo.pDisplayName = mUsername.GetText();
            }
            else
                mUsernameSelected = true;
        }
        else
            mUsernameSelected = true;
    }

    public override void SetVisibility(bool t)
    {
        base.SetVisibility(t);
        if (t == true)
        {
            SetInteractive(false);
            UiCursorManager.SetDefaultCursor("Loading", true);
            // A category ID of zero or less requests every name; a positive ID requests that
            // category only.
            if(_CategoryID <= 0)
                WsWebService.GetDisplayNames(ServiceEventHandler, null);
            else
                WsWebService.GetDisplayNamesByCategory(_CategoryID, ServiceEventHandler, null);
            SnChannel.Play(_IntroClip, "VO_Pool", false);
        }

        // This runs on hide as well as show, writing the saved avatar name into the text field.
        SetSavedUserName(AvatarData.pInstance.DisplayName);
    }

    public void ShowChangeNameConfirmDialog()
    {

        if(_DlgBoxUI != null)
            mUiGenericDB = (GameObject)GameObject.Instantiate(_DlgBoxUI);
        else
            mUiGenericDB = (GameObject)GameObject.Instantiate((GameObject)RsResourceManager.LoadAssetFromResources("PfUiGenericDB"));

        UiGenericDB ui = mUiGenericDB.GetComponent<UiGenericDB>();

        ui._MessageObject = this.gameObject;
        ui._NoMessage = "OnChangeNameConfirmDialogNo";
        ui._YesMessage = "OnChangeNameConfirmDialogYes";
        ui.SetTextByID(_ChangeNameConfirmDialogTxtID, _ChangeNameConfirmDialogTxt, false);
        ui.SetButtonVisibility(true, true, false, false); 
        // The dialog becomes exclusive with a colored mask until one of its two handlers clears
        // it.
        SetExclusive(ui, _MaskColor);
    }

    /// <summary>
    /// The dialog invokes this handler by the name given in _NoMessage; it re-enables the interface
    /// and discards the dialog.
    /// </summary>
    private void OnChangeNameConfirmDialogNo()
    {
        SetDisabled(false);
        SetExclusive(null, null);
        Destroy(mUiGenericDB);
        Input.ResetInputAxes();
    }

    private void OnChangeNameConfirmDialogYes()
    {
        SetExclusive(null, null);
        Destroy(mUiGenericDB);
        SetUserNameData();
        mIsNameChanged = true;
    }

    private void SetSavedUserName(string inName)
    {
        mUsername.SetText(inName);

        // The first word is matched against first names; the second word, if present, against
        // joined middle and last parts. Matching is skipped while no list is held.
        string[] names = inName.Split(' ');

        if (mNamesList != null)
        {
            SetNameSelection(names[0], 1);
            if (names.Length > 1)
                SetNameSelection(names[1], 3); 
        }
    }

    private void SetNameSelection(string inName, int inOrdinal)
    {
        // The index counts only records of the requested ordinal, in list order, which matches
        // their order in the menu after the two leading blanks. For the k-th name of that ordinal,
        // top index k puts it in the selection slot.
        int index = 0;
        string thirdName = string.Empty;
        string secondName = string.Empty;
        switch (inOrdinal)
        {
            case 1 :
                for (int i = 0; i < mNamesList.Count; i++)
                {
                    if ((mNamesList[i].Ordinal.GetValueOrDefault() == inOrdinal) && (mNamesList[i].Ordinal.HasValue == true))
                    {
                        if (inName.Equals(mNamesList[i].Name))
                        {
                            mUiFirstnameMenu.SetTopItemIdx(index);
                        }
                        index++;
                    }
                }
                break;
            case 3 :
                for (int i = 0; i < mNamesList.Count; i++)
                {
                    if ((mNamesList[i].Ordinal.GetValueOrDefault() == inOrdinal) && (mNamesList[i].Ordinal.HasValue == true))
                    {
                        // The last part is found as a suffix of the second word, and the remainder
                        // is taken as the middle part: "Bc" with last part "c" gives "B". If
                        // several last parts match, the last one in list order wins.
                        if (inName.EndsWith(mNamesList[i].Name))
                        {
                            mUiThirdnameMenu.SetTopItemIdx(index);
                            thirdName = mNamesList[i].Name; 
                            secondName = inName.Remove(inName.Length - thirdName.Length, thirdName.Length);
                        }
                        index++;
                    }
                }
                index = 0;
                for (int i = 0; i < mNamesList.Count; i++)
                {
                    if ((mNamesList[i].Ordinal.GetValueOrDefault() == inOrdinal - 1) && (mNamesList[i].Ordinal.HasValue == true))
                    {
                        if (secondName.Equals(mNamesList[i].Name))
                        {
                            // The +1 skips the second menu's "none" entry, which sits before its
                            // real names.
                            mUiSecondnameMenu.SetTopItemIdx(index + 1);
                        }
                        index++;
                    }
                }
                break;
        }

    }

    private void ToggleMenu(string menu)
    {
        // Clicking a closed menu's button opens it and hides the others. Clicking it again while
        // open, or passing any other string such as "CLOSE_ALL_MENUS", hides all three.
        bool first = (menu == "BtnFirstName" && !mUiFirstnameMenu.IsVisible());
        bool second = (menu == "BtnSecondName" && !mUiSecondnameMenu.IsVisible());
        bool third = (menu == "BtnThirdName" && !mUiThirdnameMenu.IsVisible());

        mUiFirstnameMenu.SetVisibility(first);
        mAniDropFirst.SetVisibility(first);

        mUiSecondnameMenu.SetVisibility(second);
        mAniDropSecond.SetVisibility(second);

        mUiThirdnameMenu.SetVisibility(third);
        mAniDropThird.SetVisibility(third);
    }

	#endregion
}
