/*
 * Runs a parent-facing menu screen that shows login, logout, registration and child-selection
 * controls from LoginManager state, and shows a stored coin count for the guest or the selected
 * child. Initialize caches the child UI items by name, and most other methods dereference those
 * cached fields. Clicks go through ProcessClicked, which switches the current child, passes
 * control to the title, register or authorize screens, or uploads the coin count with
 * WsWebService.SetGameCurrency. ServiceEventHandler finishes that upload by zeroing the stored
 * count, or re-enables the sync button if the upload fails. Update fills _UiTitle and _UiLogin
 * from ObjRefManager when they are unset.
 */
using System;
using UnityEngine;

public class UiParents : UiInterface
{
	public bool _UseAmazonLinkForMoreGames;

	public bool _UseNookLinkForMoreGames;

	public UiLogIn _UiLogin;

	public UiTitle _UiTitle;

	public UiCycleOptions _UiCycleOptions;

	public AudioClip _MenuMusic;

	public int _RateTitleID;

	public int _RateMsgID;

	public bool _IsChartBoostMoreAppsShown;

	public string _MathBlasterLink;

	public LocaleString _SyncInfoTxt;

	public int _RateCount = 4;

	public int _RateHours = 24;

	public int _StartRateHours = 1;

	public string _RateTitle = "Having Fun!!!";

	public string _RateMsg = "If you enjoyed playing this game, would you mind taking a moment to rate it?";

	public string _RateURL_Lite = "itms://itunes.apple.com/in/app/math-blaster-hyperblast-2/id510023687?mt=8";

	public string _RateURL_Full = "itms://itunes.apple.com/in/app/math-blaster-hyperblast-2-hd/id510022667?mt=8";

	public string _RateURL_IphoneOnly = "itms://itunes.apple.com/in/app/math-blaster-hyperblast-2/id517868256?mt=8";

	public string _YesMsg = "Rate It Now";

	public int _YesMsgID = 10046;

	public string _NotNowMsg = "Remind Me Later ";

	public int _NotNowMsgID = 10047;

	public string _NeverMsg = "Never";

	public int _NeverMsgID = 10048;

	public string _NoNetworkTitleMsg = "Connection Error!";

	public int _NoNetworkTitleMsgID = 10049;

	public string _NoNetworkMsg = "No internet connection detected.";

	public int _NoNetworkMsgID = 10050;

	private string _RatePackageNameAndroidLite = "com.LanvaNo.HyperBlast2HDFree";

	private string _RatePackageNameAndroidFull = "com.LanvaNo.HyperBlast2HD";

	private UiItem mBtnRegistration;

	private UiItem mBtnLogin;

	private UiItem mBtnLogout;

	private UiItem mWheelLoading;

	private UiItem mBtnSettings;

	private UiItem mBtnBack;

	private UiItem mBtnSyncInfo;

	private UiItem mTxtPlayerName;

	private UiItem mBtnPlayerName;

	private UiItem mBtnGuestName;

	private UiItem mAniDropBackground;

	private UiItem mBtnDropBackground;

	private UiItem mBtnAddPlayer;

	private UiItem mTxtCoins;

	private UiItem mBtnSync;

	private UiItem mBkgMathBlasterPage;

	private UiChildLogInMenu mChildSelectMenu;

	/// <summary>
	/// Starts false and is set once in Update, so the localized background texture is swapped only
	/// a single time.
	/// </summary>
	private bool mReady;

	/// <summary>
	/// Set to true the first time the screen becomes visible while the title screen is ready, and
	/// never cleared in this class.
	/// </summary>
	private bool mShowRateThisApp;

	public static float mMsgDelayTime = 2f;

	/// <summary>
	/// Shared prompt dialog object, destroyed by OnPromptMsgDBClose.
	/// </summary>
	public static GameObject mTextDB;

	public static float mMsgDelay;

	/// <summary>
	/// Each name passed to FindItem must match an item in the screen layout. ShowButtons runs last
	/// because it reads the fields assigned just above it.
	/// </summary>
	public override void Initialize()
	{
		base.Initialize();
		mBtnRegistration = FindItem("BtnRegister");
		mBtnLogin = FindItem("BtnLogin");
		mBtnLogout = FindItem("BtnLogout");
		mWheelLoading = FindItem("AniWaitForLoad");
		mBtnSettings = FindItem("BtnSettings");
		mBtnBack = FindItem("BtnBack");
		mBtnSyncInfo = FindItem("BtnInfo");
		mTxtPlayerName = FindItem("TxtPlayerName");
		mTxtCoins = FindItem("TxtCoins");
		mBtnSync = FindItem("BtnSync");
		mBtnPlayerName = FindItem("BtnPlayerName");
		mAniDropBackground = FindItem("AniDropBackground");
		mBtnDropBackground = FindItem("BtnDropDown");
		mBtnGuestName = FindItem("BtnGuestName");
		mBtnAddPlayer = FindItem("BtnAddPlayer");
		mBkgMathBlasterPage = FindItem("BkgMathBlasterPage");
		mChildSelectMenu = GetComponent<UiChildLogInMenu>();
		ShowButtons(isVisible: true);
	}

	/// <summary>
	/// The storage key is the user ID followed by "Coins", so ID 42 gives "42Coins". A guest reads
	/// from PlayerPrefs and a selected child reads from PairDataPlayerPrefs with a default of 0.
	/// With neither, the display shows 0. Sync is enabled only when a parent is logged in, is
	/// authorized, and the count is nonzero.
	/// </summary>
	public void UpdatedCreditsEarned()
	{
		int coins = 0;
		string key = "Coins";
		if (LoginManager.pInstance._IsPlayAsGuestChecked)
		{
			key = UserInfo.pInstance.UserID + key;
			coins = PlayerPrefs.GetInt(key);
			UtDebug.Log("'KEY AND STARS::  " + key + " stars " + coins);
		}
		else if (UiLogIn.pCurrentChildData != null)
		{
			key = UiLogIn.pCurrentChildData._Info.UserID + key;
			coins += PairDataPlayerPrefs.GetInt(key, 0);
		}
		// The text written here is later read back by int.Parse when sync is clicked, so it must
		// stay a plain integer.
		mTxtCoins.SetText(string.Empty + coins);
		if (LoginManager.pInstance != null && LoginManager.pInstance.pIsParentLoggedIn && !LoginManager.pInstance._IsUnauthorizedUser && coins != 0)
		{
			mBtnSync.SetDisabled(isDisabled: false);
		}
		else
		{
			mBtnSync.SetDisabled(isDisabled: true);
		}
	}

	/// <summary>
	/// Rebuilds the buttons and the coin count on every enable. ResetInputAxes clears held input so
	/// a press from the previous screen is not read here.
	/// </summary>
	public void OnEnable()
	{
		ShowButtons(isVisible: true);
		UpdatedCreditsEarned();
		Input.ResetInputAxes();
	}

	public override void SetVisibility(bool t)
	{
		base.SetVisibility(t);
		if (t)
		{
			if (!mShowRateThisApp && _UiTitle._Ready)
			{
				mShowRateThisApp = true;
			}
		}
	}

	/// <summary>
	/// Waits until product config, locale data and the texture swapper all report ready before it
	/// swaps the localized texture.
	/// </summary>
	public override void Update()
	{
		base.Update();
		if (_UiTitle == null)
		{
			_UiTitle = ObjRefManager.pInstance._UiTitle;
		}
		if (_UiLogin == null)
		{
			_UiLogin = ObjRefManager.pInstance._UiLogIn;
		}
		if (!mReady && ProductConfig.pIsReady && LocaleData.pIsReady && (bool)LoTextureSwapper.pInstance && LoTextureSwapper.pInstance.pIsReady)
		{
			mReady = true;
			mBkgMathBlasterPage.mItemInfo._Bitmap = LoTextureSwapper.GetLocalizedTexture(mBkgMathBlasterPage.mItemInfo._Bitmap);
		}
	}

	/// <summary>
	/// The first if/else chain covers child items, login, logout, registration and the title link.
	/// The later chains run on their own, so the sync check happens on every click.
	/// </summary>
	public override void ProcessClicked(UiItem item)
	{
		base.ProcessClicked(item);
		// Child items get the "ChildItem_" prefix and a ChildData payload in PopulateChildList.
		// Picking one closes the dropdown, makes that child current, and refreshes the coin count.
		if (item.GetName().Contains("ChildItem_"))
		{
			mTxtPlayerName.SetText(item.GetText());
			ToggleChildMenu();
			UiLogIn.pCurrentChildData = (ChildData)item.GetUserData();
			LoginManager.pInstance.pIsLoggedIn = true;
			UpdatedCreditsEarned();
		}
		else if (item == mBtnLogin)
		{
			Show(t: false);
			_UiTitle.PromptRegistration(show: true, showRegisterPage: false);
			ObjRefManager.pInstance._UiRegister.SetMasterDB(this);
		}
		else if (item == mBtnLogout)
		{
			// Resets user info and the logged-in flag before ShowButtons runs, so the login and
			// logout buttons swap their visibility.
			LoginManager.pInstance.pHasUserPerformedLogout = true;
			UiTitle.ResetUserInfo();
			LoginManager.pInstance.pIsLoggedIn = false;
			UpdatedCreditsEarned();
			ShowButtons(isVisible: true);
		}
		else if (item == mBtnRegistration)
		{
			Show(t: false);
			_UiTitle.PromptRegistration(show: true, showRegisterPage: true);
			ObjRefManager.pInstance._UiRegister.SetMasterDB(this);
		}
		else if (item.GetName() == "MathBlasterTitle" && _MathBlasterLink != string.Empty)
		{
			string url = RsResourceManager.ResolveURL(_MathBlasterLink);
			string locale = UtUtilities.GetLocaleLanguageV2();
			if (locale != "en-US" && locale != string.Empty)
			{
				url = url.Replace("en-US", locale);
			}
			mBkgMathBlasterPage.SetVisibility(isVisible: true);
		}
		if (item == mBtnSync)
		{
			if (Application.internetReachability != NetworkReachability.NotReachable)
			{
				if (LoginManager.pInstance.pIsParentLoggedIn)
				{
					ShowLoadingGears(visible: true);
					// Uploads the displayed count itself. The button stays disabled while the
					// request is pending, and ServiceEventHandler re-enables it only on ERROR.
					int amount = int.Parse(mTxtCoins.GetText());
					AddMoney(amount);
					mBtnSync.SetDisabled(isDisabled: true);
				}
				else
				{
					GameUtilities.Alert(UiLogIn.GetStrings()._NotLoggedInTitleMsg.GetLocalizedString(), UiLogIn.GetStrings()._NotLoggedInMsg.GetLocalizedString());
				}
			}
			else
			{
				GameUtilities.Alert(UiLogIn.GetStrings()._NoNetworkTitleMsg.GetLocalizedString(), UiLogIn.GetStrings()._NoNetworkMsg.GetLocalizedString());
			}
		}
		if (item == mBtnSyncInfo)
		{
			// "OnDBClose" is the message the dialog sends back to this gameObject when it closes.
			LoginManager.pInstance.ShowOkMessageDialog(_SyncInfoTxt.GetLocalizedString(), "OnDBClose", base.gameObject);
		}
		else if (item == mBtnSettings)
		{
			if (_UiCycleOptions != null)
			{
				_UiCycleOptions.enabled = true;
			}
		}
		else if (item == mBtnDropBackground)
		{
			ToggleChildMenu();
		}
		else if (item == mBtnBack)
		{
			GoBack();
		}
		else if (item == mBtnAddPlayer)
		{
			// Hides and disables this screen before enabling the authorize screen, so only one of
			// the two handles input.
			SetVisibility(t: false);
			base.enabled = false;
			ObjRefManager.pInstance._UiAuthorize.enabled = true;
			ObjRefManager.pInstance._UiAuthorize.SetVisibility(t: true);
		}
		else if (item == mBkgMathBlasterPage)
		{
			mBkgMathBlasterPage.SetVisibility(isVisible: false);
		}
	}

	/// <summary>
	/// Flips the menu and its backdrop separately. They stay in step because PopulateChildList and
	/// GoBack hide them together.
	/// </summary>
	private void ToggleChildMenu()
	{
		mChildSelectMenu.SetVisibility(!mChildSelectMenu.IsVisible());
		mAniDropBackground.SetVisibility(!mAniDropBackground.IsVisible());
	}

	/// <summary>
	/// Hides this screen, opens registration, and points the register screen at the given master.
	/// Returns null if no register screen exists.
	/// </summary>
	public UiInterface RegisterUI(UiInterface master)
	{
		Show(t: false);
		_UiLogin.ShowRegisterUI(true, showRegister: true);
		if (ObjRefManager.pInstance._UiRegister != null)
		{
			ObjRefManager.pInstance._UiRegister.SetMasterDB(master);
			return ObjRefManager.pInstance._UiRegister;
		}
		return null;
	}

	/// <summary>
	/// A full Show also refreshes the buttons, and the coin count too when shown.
	/// </summary>
	public override void Show(bool t)
	{
		base.Show(t);
		ShowButtons(t);
		if (t)
		{
			UpdatedCreditsEarned();
		}
	}

	/// <summary>
	/// Returns early while no LoginManager exists. Login shows unless a non-guest parent is logged
	/// in, and logout shows only in that case. Items are cleared before repopulating so children
	/// are not listed twice.
	/// </summary>
	public void ShowButtons(bool isVisible)
	{
		if (LoginManager.pInstance == null)
		{
			return;
		}
		mBtnSettings.SetVisibility(isVisible);
		mBtnBack.SetVisibility(isVisible);
		mBtnRegistration.SetVisibility(isVisible);
		mBtnLogin.SetVisibility(isVisible && !(LoginManager.pInstance.pIsParentLoggedIn && !LoginManager.pInstance._IsPlayAsGuestChecked));
		mBtnLogout.SetVisibility(isVisible && LoginManager.pInstance.pIsParentLoggedIn && !LoginManager.pInstance._IsPlayAsGuestChecked);
		mChildSelectMenu.ClearItems();
		if (LoginManager.pInstance.pIsParentLoggedIn && !LoginManager.pInstance._IsPlayAsGuestChecked)
		{
			PopulateChildList();
			mTxtPlayerName.SetVisibility(isVisible: true);
			mBtnPlayerName.SetVisibility(isVisible: true);
			mBtnGuestName.SetVisibility(isVisible: false);
			mBtnAddPlayer.SetVisibility(isVisible: true);
			// Adding a player is blocked for unauthorized users or at the child limit. For
			// example, with _MaxNumChild 3 and three children, the button is disabled.
			if (LoginManager.pInstance._IsUnauthorizedUser || (LoginManager.pInstance.pParentInfo.ChildList != null && LoginManager.pInstance.pParentInfo.ChildList.Length >= LoginManager.pInstance._MaxNumChild))
			{
				mBtnAddPlayer.SetDisabled(isDisabled: true);
			}
			else
			{
				mBtnAddPlayer.SetDisabled(isDisabled: false);
			}
			if (LoginManager.pInstance._IsUnauthorizedUser || UtUtilities.IsConnectedToWWW())
			{
				mBtnSync.SetDisabled(isDisabled: true);
			}
			else
			{
				mBtnSync.SetDisabled(isDisabled: false);
			}
		}
		else
		{
			mTxtPlayerName.SetVisibility(isVisible: false);
			mBtnPlayerName.SetVisibility(isVisible: false);
			mBtnGuestName.SetVisibility(isVisible: true);
			// Guest mode shows the guest label and always disables adding a player.
			mBtnGuestName.FindChildItemAt(0).SetText("Guest");
			mBtnGuestName.SetVisibility(isVisible: true);
			mBtnAddPlayer.SetVisibility(isVisible: true);
			mBtnAddPlayer.SetDisabled(isDisabled: true);
		}
		UpdatedCreditsEarned();
	}

	/// <summary>
	/// Names longer than 15 characters are cut for display, but each item's name keeps the full
	/// UserName. The first child becomes the current selection. A null or empty list leaves the
	/// name blank and keeps the previous current child.
	/// </summary>
	private void PopulateChildList()
	{
		mTxtPlayerName.SetText(string.Empty);
		bool selectOneItem = false;
		if (LoginManager.pInstance.pParentInfo.ChildList != null)
		{
			UserLoginInfo[] childList = LoginManager.pInstance.pParentInfo.ChildList;
			foreach (UserLoginInfo userLoginInfo in childList)
			{
				UiItem uiItem = DuplicateItem("TemplateName");
				string playerName = userLoginInfo.UserName;
				if (playerName.Length > 15)
				{
					playerName = playerName.Substring(0, 15);
				}
				uiItem.SetText(playerName);
				uiItem.SetName("ChildItem_" + userLoginInfo.UserName);
				uiItem.SetVisibility(isVisible: true);
				uiItem.SetInteractive(t: true);
				ChildData childData = new ChildData();
				childData._Info = userLoginInfo;
				uiItem.SetUserData(childData);
				mChildSelectMenu.AddItem(uiItem);
				if (!selectOneItem)
				{
					UiLogIn.pCurrentChildData = childData;
					mTxtPlayerName.SetText(playerName);
					selectOneItem = true;
				}
			}
		}
		mAniDropBackground.SetVisibility(isVisible: false);
		mChildSelectMenu.SetVisibility(isVisible: false);
	}

	/// <summary>
	/// Destroys the shared dialog, then re-enables this screen and releases exclusive input.
	/// </summary>
	public void OnPromptMsgDBClose()
	{
		UnityEngine.Object.Destroy(mTextDB);
		SetDisabled(t: false);
		SetExclusive(null, null);
	}

	public void OnPromptMsgDBOK()
	{
		OnPromptMsgDBClose();
	}

	/// <summary>
	/// Restores this screen after the purchase UI closes.
	/// </summary>
	public void OnIAPClosed()
	{
		enabled = true;
		SetVisibility(t: true);
		SetExclusive(null, null);
	}

	/// <summary>
	/// Hides the dropdown backdrop and this screen, then enables and shows the title screen.
	/// </summary>
	private void GoBack()
	{
		mAniDropBackground.SetVisibility(isVisible: false);
		SetVisibility(t: false);
		base.enabled = false;
		_UiTitle.enabled = true;
		_UiTitle.SetVisibility(t: true);
	}

	private void AddMoney(int money)
	{
		WsWebService.SetGameCurrency(money, ServiceEventHandler, null);
	}

	/// <summary>
	/// Ignores every other service type and any event besides COMPLETE and ERROR. On COMPLETE it
	/// zeroes the display and the selected child's stored count but leaves sync disabled. On ERROR
	/// it re-enables sync so the user can retry.
	/// </summary>
	private void ServiceEventHandler(WsServiceType inType, WsServiceEvent inEvent, float inProgress, object inObject, object inUserData)
	{
		if (inType != WsServiceType.SET_GAME_CURRENCY)
		{
			return;
		}
		switch (inEvent)
		{
		case WsServiceEvent.COMPLETE:
			mTxtCoins.SetText(string.Empty + 0);
			if (UiLogIn.pCurrentChildData != null)
			{
				string key = "Coins";
				key = UiLogIn.pCurrentChildData._Info.UserID + key;
				PairDataPlayerPrefs.SetInt(key, 0);
				PairDataPlayerPrefs.Save();
			}
			ShowLoadingGears(visible: false);
			break;
		case WsServiceEvent.ERROR:
			UtDebug.LogError("WEB SERVICE CALL SetGameCurrency FAILED!!!");
			mBtnSync.SetDisabled(isDisabled: false);
			ShowLoadingGears(visible: false);
			break;
		}
	}

	/// <summary>
	/// Turns off interaction with the screen while the loading wheel shows, and turns it back on
	/// when the wheel hides.
	/// </summary>
	public void ShowLoadingGears(bool visible)
	{
		SetInteractive(!visible);
		mWheelLoading.SetVisibility(visible);
	}

	public static void ShowDB(string name, string inMessage, GameObject inCallbackObj)
	{
	}

	/// <summary>
	/// Callback named in the sync-info dialog; it destroys that generic dialog.
	/// </summary>
	public void OnDBClose()
	{
		LoginManager.DestroyGenericDB(null);
	}

	/// <summary>
	/// Drops the options screen reference when this object is destroyed.
	/// </summary>
	public override void OnDestroy()
	{
		base.OnDestroy();
		_UiCycleOptions = null;
	}
}
