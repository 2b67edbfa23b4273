/*
 * Runs the options screen. It has SFX and music toggles stored in PlayerPrefs as "True" or "False"
 * strings, a credit sync to the web service, restore purchases and a terms link. OnEnable takes
 * exclusive focus and gathers offline coins. Sync starts SetGameCurrency, whose result arrives in
 * ServiceEventHandler, while Update animates the credit counter toward its target by COIN_INC each
 * frame.
 */
using UnityEngine;
using static WsWebService;

public class UiCycleOptions : UiInterface
{
	public Vector2 _CircularButtonScale = new Vector2(70, 80);	
	public string _PrivacyIphoneOnly = "https://privacy.example/policy/iphone";
	public string _PrivacyLiteBuild  = "https://privacy.example/policy/lite";
	public string _PrivacyFullBuild  = "https://privacy.example/policy/full";
	UiItem mBtnSyncCredits = null;
	UiToggleButton mBtnSFX = null;
	UiToggleButton mBtnMusic = null;
	UiItem mBtnClose = null;
	UiItem mTxtCredits = null;
	UiItem mBtnRestorePurchases = null;
	UiItem mBtnTermsConditions = null;
	/// <summary>
	/// The displayed counter value and the value it is moving toward; they are equal when no
	/// animation is running.
	/// </summary>
	private int mTotalCoinsAniCount;
	private int mTotalCoinsAniCountTarget;
	private bool mIsSyncingCredits = false;
	/// <summary>
	/// False while a SetGameCurrency request is in progress. While it is false, Close leaves the
	/// component enabled.
	/// </summary>
	private bool mWebServiceCompleted = true;
	private int COIN_INC = 2;
	/// <summary>
	/// Static, so it holds only the dialog most recently made by ShowDB; OnDBClose destroys that
	/// one.
	/// </summary>
	static private GameObject mGenericDB;
	
	public bool pIsSyncingCredits {
		get { return mIsSyncingCredits; }
	}
	
	public override void Initialize()
	{
		base.Initialize();
		
		mBtnSyncCredits = FindItem  ("BtnSyncCredits");
		mBtnSFX = (UiToggleButton) FindItem ("BtnSFX");
		mBtnMusic = (UiToggleButton)  FindItem ("BtnMusic");
		mBtnClose = FindItem ("BtnClose");
		mTxtCredits = FindItem ("TxtCredits").FindChildItem("TxtCreditsAmount");
		mBtnRestorePurchases = FindItem("BtnRestore");
		mBtnTermsConditions = FindItem("BtnTandC");

		// bool.Parse throws FormatException if a stored value is not a boolean string. A missing
		// key defaults to on.
		mBtnSFX.SetStateUp (bool.Parse (PlayerPrefs.GetString ("SFXOn", "True")));
		mBtnMusic.SetStateUp (bool.Parse (PlayerPrefs.GetString ("MusicOn", "True")));
	}
	
	public void OnEnable()
	{
		mBtnSFX.SetScaleInPixels(_CircularButtonScale.x, _CircularButtonScale.y);
		mBtnMusic.SetScaleInPixels(_CircularButtonScale.x, _CircularButtonScale.y);
		mBtnSyncCredits.SetScaleInPixels(_CircularButtonScale.x, _CircularButtonScale.y);

		SetExclusive(this, GameSettings.pInstance._MaskTexture);

		// For a user with an ID, coins stored under "Coins" move into the user-keyed entry. For
		// example, 10 gained plus 5 stored shows 15, zeroes "Coins" and writes 15 under UserID +
		// "Coins".
		int offlineCoins = UiReward.CreditsGained ();
		if (UserInfo.pInstance != null && UserInfo.pInstance.UserID != null) {
			offlineCoins += PairDataPlayerPrefs.GetInt ("Coins", 0);
			PairDataPlayerPrefs.SetInt ("Coins", 0);
			PairDataPlayerPrefs.SetInt(UserInfo.pInstance.UserID + "Coins", offlineCoins);
		}
		// The start and target are equal, so the total is shown at once without animating.
		StartCoinAnimate (offlineCoins, offlineCoins);
		// Sync is enabled only when there are coins and the player is logged in.
		if (offlineCoins != 0) {
			if(LoginManager.pInstance.pIsLoggedIn)
			{
				mBtnSyncCredits.SetDisabled(false);
			}
			else
			{
				mBtnSyncCredits.SetDisabled(true);
			}
		} else {
			mBtnSyncCredits.SetDisabled(true);
		}

		mBtnRestorePurchases.SetVisibility (false);
	}
	
	public void OnDisable()
	{
		SetExclusive(null, null);
	}
	
	public override void ProcessClicked(UiItem inItem)
	{
		base.ProcessClicked(inItem);
		
		if(inItem == mBtnSyncCredits)
		{
			if(Application.internetReachability != NetworkReachability.NotReachable)
			{
				// The flag stays set until Update finds the counter at its target.
				mIsSyncingCredits = true;
				int offlineCoins = UiReward.CreditsGained ();
				// Counts the display down to 0 while the request is sent.
				StartCoinAnimate (offlineCoins, 0);
				AddMoney (offlineCoins);
				mBtnSyncCredits.SetDisabled(true);
			}
			else
			{
				GameUtilities.Alert(UiLogIn.GetStrings()._NoNetworkTitleMsg.GetLocalizedString(), 
				                    UiLogIn.GetStrings()._NoNetworkMsg.GetLocalizedString());
			}
			
		}
		else if  (inItem == mBtnSFX)
		{
			// ToString yields "True" or "False", which matches the bool.Parse in Initialize. A
			// toggle that is not up means muted.
			PlayerPrefs.SetString("SFXOn", mBtnSFX.mIsUp.ToString());
			MuteSFXs(!mBtnSFX.mIsUp);
		}
		else if (inItem == mBtnMusic)
		{
			PlayerPrefs.SetString("MusicOn", mBtnMusic.mIsUp.ToString());
			MuteSounds(!mBtnMusic.mIsUp);
		}
		else if (inItem == mBtnClose)
		{
			SetExclusive(null, null);
			// If a request is still in progress, the component stays enabled so that Update keeps
			// running.
			if(mWebServiceCompleted)
				enabled = false;
		}
		else if (inItem == mBtnRestorePurchases)
		{
			if(!Application.isEditor && Application.internetReachability != NetworkReachability.NotReachable)
			{
				if(IAPManager.pInstance != null)
				{
					IAPManager.pInstance.RestorePurchases();
					ShowLoading(true);
				}
			}
			else
			{
				GameUtilities.Alert(UiLogIn.GetStrings()._NoNetworkTitleMsg.GetLocalizedString(), 
				                    UiLogIn.GetStrings()._NoNetworkMsg.GetLocalizedString());
			}
		}
		else if (inItem == mBtnTermsConditions)
		{
			if(!Application.isEditor && Application.internetReachability != NetworkReachability.NotReachable)
			{
				string privacyURL = _PrivacyFullBuild;
				privacyURL = _PrivacyLiteBuild;
				Application.OpenURL(privacyURL);
			}
			else 
			{
				GameUtilities.Alert(UiLogIn.GetStrings()._NoNetworkTitleMsg.GetLocalizedString(), 
				                    UiLogIn.GetStrings()._NoNetworkMsg.GetLocalizedString());
			}
		}

	}
	
	/// <summary>
	/// Goes through ProcessClicked, so the close rules apply here too.
	/// </summary>
	public void CloseBtnPressed()
	{
		SetExclusive(null,null);
		ProcessClicked(mBtnClose);
	}
	
	void ShowLoading(bool show)
	{
		SetInteractive (!show);
	}

	/// <summary>
	/// Disables restore and shows a dialog whose close sends OnRestoreDBClose here.
	/// </summary>
	void OnRestoreTransactionsSuccess()
	{
		mBtnRestorePurchases.SetDisabled (true);
		IAPInfo.pInstance.ShowIAPPurchaseGenericDB (IAPInfo.pInstance._RestoreSuccessMsg.GetLocalizedString (), "OnRestoreDBClose", gameObject);
		ShowLoading (false);
	}

	void OnRestoreTransactionsFailed(string error)
	{
		IAPInfo.pInstance.ShowIAPPurchaseGenericDB (IAPInfo.pInstance._RestoreFailedMsg.GetLocalizedString (), "OnRestoreDBClose", gameObject);
		ShowLoading (false);
	}

	/// <summary>
	/// Clears exclusivity and then claims it again, so the options screen regains focus after the
	/// dialog.
	/// </summary>
	public void OnRestoreDBClose()
	{
		IAPInfo.pInstance.OnIAPDBClose ();
		SetExclusive (null, null);
		SetExclusive (this, GameSettings.pInstance._MaskTexture);
	}
	
	/// <summary>
	/// Mutes the four effect pools; music is handled separately by MuteSounds.
	/// </summary>
	public void MuteSFXs(bool mute)
	{
		SnChannel.MutePool ("SFX_Pool", mute);
		SnChannel.MutePool ("SFX_Time", mute);
		SnChannel.MutePool ("HUD_Pool", mute);
		SnChannel.MutePool ("DEFAULT_POOL", mute);
	}	
	
	public void MuteSounds(bool mute)
	{
		SnChannel.MutePool ("Music_Pool", mute);
	}
	
	public void RefreshCreditsData(int totalCoins)
	{
		mTxtCredits.SetText("" + totalCoins);
	}

	public override void Update()
	{
		base.Update();
		// As long as the count isn't at the target, we animate it
		if(mTotalCoinsAniCount != mTotalCoinsAniCountTarget)
		{
			// If we are close enough, we just animate it to the exact value.
			// It is necessary to always make progress for the animation to stop.
			if(Mathf.Abs(mTotalCoinsAniCount - mTotalCoinsAniCountTarget) < COIN_INC)
			{
				// For example, counting from 5 to 0 gives 3 and 1, then snaps to 0 here because 1
				// < 2.
				mTotalCoinsAniCount = mTotalCoinsAniCountTarget;
				RefreshCreditsData(mTotalCoinsAniCount);
			}
			// Otherwise move it down
			else if(mTotalCoinsAniCount > mTotalCoinsAniCountTarget)
			{
				mTotalCoinsAniCount -= COIN_INC;
				RefreshCreditsData(mTotalCoinsAniCount);
			}
			// Move it up
			else if(mTotalCoinsAniCount < mTotalCoinsAniCountTarget)
			{
				mTotalCoinsAniCount += COIN_INC;
				RefreshCreditsData(mTotalCoinsAniCount);
			}
		}
		else
		{
			// Syncing ends once the counter reaches its target.
			mIsSyncingCredits = false;
		}
	}

	/// <summary>
	/// Shows the start value at once; Update then moves it toward the target.
	/// </summary>
	private void StartCoinAnimate(int fromVal, int toVal)
	{
		mTotalCoinsAniCount = fromVal;
		mTotalCoinsAniCountTarget = toVal;
		RefreshCreditsData(mTotalCoinsAniCount);
	}

	/// <summary>
	/// Any event other than COMPLETE or ERROR marks a request as in progress, whatever the service
	/// type. Only SET_GAME_CURRENCY results are handled after that.
	/// </summary>
	private void ServiceEventHandler(WsServiceType inType, WsServiceEvent inEvent, float inProgress, System.Object inObject, System.Object inUserData)
	{
		if(inEvent != WsServiceEvent.COMPLETE && inEvent != WsServiceEvent.ERROR)
		{
			mWebServiceCompleted = false;
			return;
		}
		
		if(inType != WsServiceType.SET_GAME_CURRENCY)
		{
			return;
		}
		
		mWebServiceCompleted = true;
		
		switch(inEvent)
		{
		case WsServiceEvent.COMPLETE:
			// On success, the shown total is 0, the user's stored coins are cleared and saved, and
			// the parent UI refreshes its credits.
			mTxtCredits.SetText ("" + 0);
			if(UserInfo.pInstance != null && UserInfo.pInstance.UserID != null)
			{
				PairDataPlayerPrefs.SetInt(UserInfo.pInstance.UserID + "Coins", 0);
				PairDataPlayerPrefs.Save();
			}
			ObjRefManager.pInstance._UiParents.UpdatedCreditsEarned();
			break;
		case WsServiceEvent.ERROR:
			UtDebug.LogError("WEB SERVICE CALL SetGameCurrency FAILED!!!");
			// On failure, the counter animates back up from its current value to the gained
			// credits, sync is enabled again, and an "Error" dialog is shown whose OK calls
			// OnDBClose here.
			int offlineCoins = UiReward.CreditsGained ();
			StartCoinAnimate (mTotalCoinsAniCount, offlineCoins);
			mBtnSyncCredits.SetDisabled(false);
			ShowDB("Error", CycleGameManager.pInstance._SyncErrMsg._Text, gameObject);
			break;
		}
	}

	void AddMoney(int money)
	{
		WsWebService.SetGameCurrency(money, new WsServiceEventHandler(ServiceEventHandler), null);
	}
	
	/// <summary>
	/// Static, so it can be used without an instance. The dialog shows one button and sends
	/// OnDBClose to inCallbackObj.
	/// </summary>
	static public void ShowDB(string name, string inMessage, GameObject inCallbackObj)
	{
		mGenericDB = (GameObject) Instantiate (RsResourceManager.LoadAssetFromResources ("PfUiGenericDB"));
		mGenericDB.name = name;
		UiGenericDB db = mGenericDB.GetComponent<UiGenericDB>();
		SetExclusive (db, GameSettings.pInstance._MaskTexture);	
		db.SetButtonVisibility (false, false, true, false);
		db._MessageObject = inCallbackObj;
		db._OKMessage = "OnDBClose";
		db.SetText(inMessage, false);
	}
	
	public void OnDBClose()
	{
		Destroy (mGenericDB);
		SetExclusive (null, null);
	}
} // UiCycleOptions
