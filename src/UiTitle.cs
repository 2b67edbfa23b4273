/*
 * Drives the title menu: once product config, locale, texture swapping and more-games data report
 * ready, it shows the buttons. Each frame it may then show one monetization prompt, show a
 * re-entry or first-launch ad, and finish a pending login by starting the game. Button clicks lead
 * to login or registration, high scores, news, settings, exit, the social scenes or the store, and
 * holding the parent or store button for _SecToWaitToProcessClick seconds opens those screens.
 * Static fields carry the prompt and ad state across title instances. PlayGame continues in
 * CheckAvatarDisplayName, which may ask for a display name before loading the SpaceCycle level.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;


public class UiTitle : UiInterface
{
	public UiLessonMB						_LessonMenu;
	public UiHighScoresOffline				_UiHighScoresOffline;
	public UiConnectionError				_UiNetError;
	public UiLogIn 							_UiLogin;
	public string							_MBSocialURL				= "itms://itunes.apple.com/in/app/monster-mutt-rescue/idYOUR_APP_ID?mt=8";
	public string 							_NoNetworkTitleMsg			= "Connection Error!";
	public int								_NoNetworkTitleMsgID		= 10049;
	public string 							_NoNetworkMsg				= "No internet connection detected.";
	public int 								_NoNetworkMsgID				= 10050;
	public LocaleString						_NoNameSavedTxt				= new LocaleString("No Internet Connection. PlayerName has not been saved.");
	public UiExitGameDB						_UiExitGameDB;
	public UiCycleOptions					_UiCycleOptions;
	public UiCycleChallenges				_UiChallenge;
	public CycleGameManager					_GameManager;
	/// <summary>
	/// Seconds a press must be held on the parent or store button before ProcessMouseDown acts on
	/// it; with 3, the hold fires once the summed frame times in mSecElapsed pass 3.
	/// </summary>
	public float							_SecToWaitToProcessClick	= 3; 
	/// <summary>
	/// Set once in Update when every dependency is ready; OnEnable shows the buttons only after
	/// this.
	/// </summary>
	public bool								_Ready						= false;
	public bool								_IsChartBoostMoreAppsShown 	= false;
	public string 							_MathBlasterLink;
	public LocaleString 					_NoNetworkForNews			= new LocaleString("You need to be online to view the news");
	
	UiItem									mSplash						= null;
	UiItem									mBtnPlay					= null;
	UiItem 			            			mBtnHighScores				= null;
	UiItem 			            			mBtnTutorial				= null;
	UiItem 			            			mBtnNews					= null;
	UiItem									mBtnLogin					= null;
	UiItem									mBtnAchieveMentsCheats		= null;
	UiItem									mBtnLogout					= null;
	UiItem 			            			mHyperBlasterTitle			= null;
	UiItem 			            			mBtnStore					= null;
	UiItem 			            			mBtnSettings				= null;
	UiItem 			            			mBtnMonsterMutt				= null;
	UiItem 			            			mBtnParent 					= null;
	UiItem 			            			mBtnExit					= null;
	UiItem 			            			mBtnSocial					= null;
	UiItem 			            			mBtnProfile					= null;
	public GameObject						mBuddyList					= null;
	bool				    				mFlashNews					= false;
	bool									mIsHoldingButton			= false;
	float									mSecElapsed					= 0;
	UiItem									mBkgMathBlasterPage			= null;
	
	UiItem									mSocialNotifications		= null;
	int 									mNotificationCount			= 0;
	const string							GUESTNAME					= "Guest";
	
	/// <summary>
	/// Static, so the prompt state outlives this screen; Update tries a prompt only while this is
	/// false and sets it back to true after one attempt.
	/// </summary>
	public static	bool					mMsgShown					= true;
	public static	float					mMsgDelayTime				= 2.0f;

	public static	GameObject				mGenericDB					= null;
	/// <summary>
	/// Counts prompt attempts; a prompt shows only when this counter is a multiple of the prompt's
	/// Frequency, e.g. Frequency 3 shows on attempts 0, 3 and 6.
	/// </summary>
	static			int						mMsgCounter					= 0;

	/// <summary>
	/// While false, Update waits _AdDelay seconds with no dialog open and then shows the re-entry
	/// ad; while true, the first-launch ad may show instead.
	/// </summary>
	public static	bool					mAdShown					= true;
	/// <summary>
	/// Static, so the start ad shows at most once per run of the app.
	/// </summary>
	public static    bool                    mAdShownFirstLaunch         = false;

	public static	float					mMsgDelay					= 0.0f;
	public static	float					mAdDelay					= 0.0f;
	public static	float					_AdDelay					= 0.0f;

	public bool								_NotificationUpdated		= false;
	public UiParents						_UIParents					= null;
	public UiNotificationNews				_UiNotificationNews			= null;

	int										mPlayedAsGuest				= 0;
	
	/// <summary>
	/// Promo message picked by Update and acted on by OnPromptMsgDBOK; ShowPromptMsgDB clears it
	/// when a different text is shown.
	/// </summary>
	static		PromptMsg					mPromptMsg					= null;
	
	/// <summary>
	/// Set when high scores open from this screen and cleared by OnHighScoresDone; Update holds
	/// back prompts and ads while it is true.
	/// </summary>
	bool									mIsHighScoresVisible		= false;
	public bool								pIsMoreGamesCalled			= false;
	
	public bool pIsHighScoresVisible
	{
		get
		{
			return mIsHighScoresVisible;
		}
	}
	
	public override void Initialize()
	{
		base.Initialize();

		mSplash						= FindItem("Splash");
		mBtnPlay					= FindItem("BtnPlay");
		mBtnParent					= FindItem("BtnParent");
		mHyperBlasterTitle			= FindItem("Hyperblast Logo");
		mBtnMonsterMutt				= FindItem("BtnMonsterMutts");
		mBkgMathBlasterPage			= FindItem("BkgMathBlasterPage");
		mBtnExit					= FindItem("BtnExit");
		mBtnProfile					= FindItem("BtnProfile");
		mBtnNews					= FindItem("BtnNews");

		// Removes the loading screen once the title has initialized.
		RsResourceManager.DestroyLoadScreen();
		
		// Starts loading more-games data; Update waits for KAMoreGamesData.pIsReady before
		// finishing setup.
		KAMoreGamesData.Init();
	}
	
	public override void Update()
	{
		// Never changes, so the comparisons against it below simply test whether the high scores
		// flag and the MathBlaster page visibility are true.
		bool isAnyDBOpen = true;

		// One-time setup, guarded by _Ready, that runs on the first frame where all data sources
		// are ready.
		if(!_Ready && ProductConfig.pIsReady && LocaleData.pIsReady && LoTextureSwapper.pInstance != null
				&& LoTextureSwapper.pInstance.pIsReady && KAMoreGamesData.pIsReady)
		{
			_Ready = true;
			ShowButtons(true);
			// Replaces the logo and background bitmaps with their localized versions before the
			// logo is shown.
			mHyperBlasterTitle.mItemInfo._Bitmap = (Texture2D)LoTextureSwapper.GetLocalizedTexture(mHyperBlasterTitle.mItemInfo._Bitmap);
			mHyperBlasterTitle.SetVisibility(true);
			
			// Makes the more-games UI send its messages to this object.
			ObjRefManager.pInstance._UiMoreGames._MessageObject = this.gameObject;
			mBkgMathBlasterPage.mItemInfo._Bitmap = (Texture2D)LoTextureSwapper.GetLocalizedTexture(mBkgMathBlasterPage.mItemInfo._Bitmap);
			
			// A registration request left by the profile screen is served once and then cleared.
			if(UiProfile._ProfileToReg)
			{
				showRegistrationPage();
				UiProfile._ProfileToReg = false;
			}
			
			ShowMoreGamesIcon(true);
			GameSettings.pInstance.updateSoundSettings();
		}

		// Monetization prompt: runs only while the title is visible and no options, login,
		// register, high scores, MathBlaster or exit dialog is open.
		if(!mMsgShown && _Visible)
		{
			bool isAnyDBOpen_LocalCheck =	(_UiCycleOptions != null && _UiCycleOptions.enabled) ||
											(_UiLogin != null && _UiLogin.IsVisible()) ||
											(_UiLogin != null && ObjRefManager.pInstance._UiRegister != null && ObjRefManager.pInstance._UiRegister.IsVisible()) ||
											mIsHighScoresVisible == isAnyDBOpen ||
											mBkgMathBlasterPage.IsVisible() == isAnyDBOpen ||
											UiExitGameDB._IsExitDBOpen;
			if(!isAnyDBOpen_LocalCheck)
			{
				// mMsgDelay builds up from frame times until it reaches mMsgDelayTime, e.g. 2
				// seconds; it is not reset here, so a later attempt after mMsgShown is cleared
				// starts at once.
				if(mMsgDelay >= mMsgDelayTime)
				{
					mPromptMsg = MonetizationData.GetMonetizationMessagePrompt();
					if(mPromptMsg != null)
					{
						// Frequency must be non-zero for this modulo.
						if(mMsgCounter % mPromptMsg.Frequency == 0)
						{
							if(mPromptMsg.actionType == PromptMsg.ActionType.REGISTERATION)
							{
								// Registration prompts are skipped when a username is remembered
								// or a user id is already set.
								if(!PlayerPrefs.HasKey("REM_USER_NAME") && (UserInfo.pInstance == null || UserInfo.pInstance.UserID == null))
								{
									ShowPromptMsgDB(mPromptMsg.message, gameObject);
								}
							}
							else
							{	
								// Other prompt types are shown only when online.
								if(UtUtilities.IsConnectedToWWW())
								{
									ShowPromptMsgDB(mPromptMsg.message, gameObject);
								}
							}
						}
					}
					else
					{
						UtDebug.Log("PromptMsg is null");
					}
					// The attempt is counted even when nothing was shown, so the counter advances
					// once per attempt.
					mMsgShown = true;
					mMsgCounter++;
				}
				else
				{
					mMsgDelay += Time.deltaTime;
				}
			}
		}

		if(!mAdShown)
		{
			bool isAnyDBOpenForAd = (_UiCycleOptions != null && _UiCycleOptions.enabled) ||
									(_UiLogin != null && _UiLogin.IsVisible()) ||
									(_UiLogin != null && ObjRefManager.pInstance._UiRegister != null && ObjRefManager.pInstance._UiRegister.IsVisible()) ||
									mIsHighScoresVisible == isAnyDBOpen ||
									mBkgMathBlasterPage.IsVisible() == isAnyDBOpen ||
									UiExitGameDB._IsExitDBOpen;
			if(!isAnyDBOpenForAd)
			{
				// With the default _AdDelay of 0 the re-entry ad shows on the first frame with no
				// dialog open; after showing, the delay goes back to 0 and then still gets this
				// frame's time added.
				if(mAdDelay >= _AdDelay)
				{
					AdManager.pInstance.ShowAd(AdEventType.RE_ENTER, AdOption.ALL);
					mAdShown = true;
					mAdDelay = 0;
				}
				mAdDelay += Time.deltaTime;
			}
		}
		else
		{
			// The start ad waits until both ad data and the store are ready, and the static flag
			// limits it to one showing.
			if(mAdShownFirstLaunch == false 
				&& AdManager.pInstance != null 
				&& AdManager.pInstance.pIsDataLoaded 
				&& IAPManager.pIsReady)
			{
				AdManager.pInstance.ShowAd(AdEventType.ON_START, AdOption.ALL);
				mAdShownFirstLaunch = true;
			}
		}

		// Pending play after login: once product data is ready, every branch starts the game and
		// clears _WaitingForUserInfo.
		if(GameSettings.pInstance._WaitingForUserInfo && GameSettings.pInstance._IsProuctDataCallBackCompleted)
		{
			if(LoginManager.pInstance.pIsLoggedIn && UserInfo.pIsReady)
			{
				// The parent-registration check reads a per-user PlayerPrefs flag keyed by user
				// name plus REG_PARENT; both outcomes start the game.
				if(LoginManager.pInstance.pParentInfo != null
					&& LoginManager.pInstance.pUserName != null
					&& PlayerPrefs.GetInt(LoginManager.pInstance.pUserName + "REG_PARENT") == 1)
				{
					if(IsRegBonusRewarded() == false)
					{
					}
					PlayGame();
				}
				else
				{
					PlayGame();
				}
				GameSettings.pInstance._WaitingForUserInfo = false;
			}
			else
			{
				GameSettings.pInstance._WaitingForUserInfo = false;
				PlayGame();
			}
		}
		// The base update runs after the title logic each frame.
		base.Update();
	}
	
	/// <summary>
	/// Starts a hold timer for the long-press handling in ProcessMouseDown.
	/// </summary>
	public override void ProcessMousePress(UiItem item)
	{
		base.ProcessMousePress(item);
		mIsHoldingButton	= true;
		mSecElapsed			= 0.0f;
	}

	/// <summary>
	/// Moving off the button cancels a hold in progress.
	/// </summary>
	public override void ProcessHoverExit(UiItem item)
	{
		base.ProcessHoverExit(item);
		mIsHoldingButton	= false;
		mSecElapsed			= 0.0f;
	}

	
	/// <summary>
	/// Called while a press is held; adds each frame's time, and once the total passes
	/// _SecToWaitToProcessClick it acts a single time because the hold flag is cleared first.
	/// </summary>
	public override void ProcessMouseDown(UiItem item)
	{
		base.ProcessMouseDown(item);
		
		if(mIsHoldingButton)
		{
			mSecElapsed			+= Time.deltaTime;
			if(mSecElapsed > _SecToWaitToProcessClick)
			{
				mIsHoldingButton	= false;
				mSecElapsed			= 0.0f;
				
				// The parent button hides the title and opens the parent dashboard, then shows its
				// ad when the ad manager exists.
				if(item == mBtnParent)
				{
					SetVisibility(false);
					_UIParents.enabled = true;
					_UIParents.SetVisibility(true);
					_UIParents.ShowButtons(true);
					if(AdManager.pInstance != null)
					{
						AdManager.pInstance.ShowAd(AdEventType.ON_CHILD_DASHBOARD, AdOption.ALL);
					}
				}
				else if(item == mBtnStore )
				{
					// The store hides and disables the title; OnIAPClosed restores both.
					SetVisibility(false);
					enabled = false;
					EnableStore(this.gameObject);
				}
			}
		}
	}
	
	public override void ProcessClicked(UiItem item)
	{
		base.ProcessClicked(item);
		
		// A click ends any hold, so releasing before the limit never opens the parent or store
		// screens.
		mIsHoldingButton	= false;
		mSecElapsed			= 0.0f;


		if(item == mBtnPlay )
		{
			UiInterface.MarkInputProcessed();
			// PLAYED_AS_GUEST reads 0 when it was never set.
			mPlayedAsGuest = PlayerPrefs.GetInt("PLAYED_AS_GUEST", 0);
			// Lets the pending-login branch in Update run once _WaitingForUserInfo is set.
			GameSettings.pInstance._IsProuctDataCallBackCompleted = true;

			if(UtUtilities.IsConnectedToWWW())
			{
				// Returning users who did not play as guest type III get the login page; everyone
				// else gets registration.
				if((PlayerPrefs.GetInt("LOGGED_IN_BEFORE", 0) == 1) && (mPlayedAsGuest != (int)UiLogIn.PlayAsGuestType.TYPE_III))
				{
					// Show login panel
					PromptRegistration(true, false);
				}
				else
				{
					// Show registration panel.
					PromptRegistration( true, true );					
				}
			}
			else
			{
				// Offline play skips login, initializes locally stored pair data and starts the
				// game.
				PairDataPlayerPrefs.pInstance.Init();
				PlayGame();
			}
		}
		else if(item == mBtnHighScores )
		{
			// Online: hides the splash children and buttons, then opens online high scores for a
			// user with an id or the offline high scores otherwise; OnHighScoresDone restores
			// them.
			if(Application.internetReachability != NetworkReachability.NotReachable)
			{
				for(int i=0;i<mSplash.GetNumChildren();i++)
				{
					mSplash.FindChildItemAt(i).SetVisibility(false);
				}
				ShowButtons(false);
				
				mIsHighScoresVisible = true;
				if (UserInfo.pInstance != null && UserInfo.pInstance.UserID != null)
				{
					HighScores.LaunchHighScoresMenu(eLaunchPage.TITLE_DB, gameObject);				
				}
				else
				{
					_UiHighScoresOffline.SetVisibility( gameObject , true );	
				}
			}
			else if(LoginManager.pInstance.pIsLoggedIn == false)
			{
				// Offline and logged out: the game manager shows its own high scores view and
				// input axes are reset.
				mIsHighScoresVisible = true;
				CycleGameManager.pInstance.pHighscoreNavigateFromRewards = true;
				CycleGameManager.pInstance.ShowHighscore(false);
				Input.ResetInputAxes();
			}
			else
			{
				// Offline while logged in only shows a connection alert.
				GameUtilities.Alert(UiLogIn.GetStrings()._NoNetworkTitleMsg.GetLocalizedString(),UiLogIn.GetStrings()._NoNetworkMsg.GetLocalizedString() );
			}
		}
		else if( item == mBtnNews )
		{
			if(Application.internetReachability != NetworkReachability.NotReachable)
			{
				// Opening the news clears the notifications-available flag.
				if(_UiNotificationNews != null)
				{
					_UiNotificationNews.enabled = true;
					GameSettings.pInstance.pNotifcationsAvailable = false;
				}
			}
			else
			{
				UtDebug.Log ("Couldn't connect to the server");
				ShowPromptMsgDB(_NoNetworkForNews.GetLocalizedString(), this.gameObject);
			}
		}
		else if( item == mBtnTutorial )
		{
			// The tutorial disables the title and loads the cycle level with the tutorial flag
			// set.
			enabled = false;
			GameSettings.pInstance._IsTutorial = true;
			RsResourceManager.LoadLevel( "SpaceCycle" );
		}
        else if( item == mBtnLogin )
		{
			// Login clears _NotificationUpdated, hides the title and opens the login page.
			_NotificationUpdated = false;
			Show(false);
			PromptRegistration( true, false );
		}
        else if( item == mBtnAchieveMentsCheats )
        {
            // Needs a connection and a login; after that the console opens only when the user
            // achievement setting is on.
            if( Application.internetReachability == NetworkReachability.NotReachable )
            {
                UiTitle.ShowPromptMsgDB("You are not connected to internet.", gameObject);
                return;
            }
            if( LoginManager.pInstance.pIsLoggedIn == false )
            {
                UiTitle.ShowPromptMsgDB("Please Login First.", gameObject);
                return;
            }
            if( GameSettings.pInstance.pUserAchievement )
                UiConsole._Visible = true;
        }
		else if( item == mBtnLogout )
		{
			// Logout clears achievements and user identity, rebuilds per-user saved data, marks
			// the user logged out and rechecks messages, then resets the social badge.
			GameSettings.pInstance.DestroyUserAchieveMents();
			
			LoginManager.pInstance.pHasUserPerformedLogout = true;
			
			ResetUserInfo();
			GameSettings.pInstance.InitUserBasedPersistanceData();
			LoginManager.pInstance.pIsLoggedIn = false;
			ShowButtons(true);
			LoginManager.pInstance.pChildID = string.Empty;
			WsUserMessage.pInstance.ReCheckUserMessage();
		
			mSocialNotifications.SetVisibility(false);
			mNotificationCount = 0;
			_NotificationUpdated = true;
		}
		else if( item == mBtnSocial )
		{
			// Social opens the buddy list scene, but only when online and logged in.
			if( Application.internetReachability == NetworkReachability.NotReachable )
			{
				UiTitle.ShowPromptMsgDB("You are not connected to internet.", gameObject);
				return;
			}
			
			if( LoginManager.pInstance.pIsLoggedIn == false )
			{
				UiTitle.ShowPromptMsgDB("Please Login First.", gameObject);
				return;
			}
			SetVisibility(false);
			LoadInterfaceScene( SocialInterfaceType.BUDDYLIST );
			_NotificationUpdated = true;
		}
		else if( item.GetName() == "BtnChallenges")
		{
			SetVisibility(false);
            _UiChallenge.SetVisibility(true);

		}
		else if(item == mBtnProfile)
		{	
			SetVisibility(false);
			LoadInterfaceScene( SocialInterfaceType.PROFILE );
		}
		else if(item.GetName() == "MathBlasterTitle")
		{
			// With _MathBlasterLink set, the link is resolved and its en-US part swapped for the
			// device language, e.g. fr-FR gives the same URL with fr-FR. The page background is
			// then shown and the more-games icon hidden.
			if(_MathBlasterLink != string.Empty)
			{
				string mathBlasterLink = RsResourceManager.ResolveURL(_MathBlasterLink);
				string langCode = UtUtilities.GetLocaleLanguageV2();
				if(langCode != "en-US" && langCode != string.Empty)
				{
					mathBlasterLink = mathBlasterLink.Replace("en-US" , langCode);
				}
				mBkgMathBlasterPage.SetVisibility(true);
				ShowMoreGamesIcon(false);
			}
			
		}
		else if(item == mBtnSettings )
		{
			if(_UiCycleOptions != null)
				_UiCycleOptions.enabled = true;
		}
		else if(item == mBtnExit) 
		{			
			// Exit makes its dialog exclusive over the shared mask texture before showing it.
			UiInterface.SetExclusive(_UiExitGameDB, GameSettings.pInstance._MaskTexture);
			_UiExitGameDB.SetVisibility(true);
		}
		else if(item == mBkgMathBlasterPage)
		{
			// Clicking the page background closes it and brings the more-games icon back.
			mBkgMathBlasterPage.SetVisibility(false);
			ShowMoreGamesIcon(true);
			SetPlayPhoneIconVisible(true);
		}
	}
	
	/// <summary>
	/// Disables the title so its Update stops, then hands off to the coroutine that may ask for a
	/// display name before loading the level.
	/// </summary>
	public void PlayGame()
	{
		GameSettings.pInstance.updateSoundSettings();
		enabled = false;
		StartCoroutine( CheckAvatarDisplayName() );
	}
	private void AutoLogin()
	{
		// Uses the credentials already in LoginManager when both are non-empty; otherwise decrypts
		// the remembered ones from PlayerPrefs and stores them there.
		if(LoginManager.pInstance.pUserName != string.Empty && LoginManager.pInstance.pPassword != string.Empty)
		{
			ObjRefManager.pInstance._UiRegister.LoginParent(LoginManager.pInstance.pUserName, LoginManager.pInstance.pPassword);
		}
		else
		{
			string username = TripleDES.DecryptUnicode(PlayerPrefs.GetString("REM_USER_NAME", string.Empty) , ProductConfig.pSecret);
			string password = TripleDES.DecryptUnicode(PlayerPrefs.GetString("REM_PASSWORD", string.Empty) , ProductConfig.pSecret);
			LoginManager.pInstance.pUserName = username;
			LoginManager.pInstance.pPassword = password;
		}
		
		// Disables input and shows the loading gear until a login reply arrives; this object is
		// passed so the reply can reach it.
		SetDisabled( true );
		GameSettings.pInstance.InitializeLoadingGear();
		LoginManager.pInstance.LoginParent( LoginManager.pInstance.pUserName, LoginManager.pInstance.pPassword, string.Empty, LoginManager.pInstance.pLocale, null, gameObject );
	}
	
	public void OnServiceEvent_LoginParent_Complete( System.Object inObject )
	{
		// Undoes the waiting state set by AutoLogin, hides the title and lets the register UI
		// handle the result.
		SetDisabled( false );
		SetVisibility( false );
		GameSettings.pInstance.DestroyLoadingGear();
		ObjRefManager.pInstance._UiRegister.OnServiceEvent_LoginParent_Complete( inObject );
	}
	
	public void OnServiceEvent_LoginParent_Error( System.Object inObject )
	{
		// Mirrors the complete handler and forwards to the register UI's error handler.
		SetDisabled( false );
		SetVisibility( false );
		GameSettings.pInstance.DestroyLoadingGear();
		ObjRefManager.pInstance._UiRegister.OnServiceEvent_LoginParent_Error( inObject );
	}

	public void ServiceLoginEventHandler( WsServiceType inType, WsServiceEvent inEvent, float inProgress, System.Object inObject, System.Object inUserData)
	{
		UtDebug.Log(" Login Info: " + inType + " EVENT: " + inEvent + " Progress: " + inProgress);
		
		if( inType == WsServiceType.PARENT_LOGIN )
		{
			// Stores the event object as parent login info for every PARENT_LOGIN event, before
			// checking whether the login completed or failed.
			LoginManager.pInstance.pParentInfo = (ParentLoginInfo)inObject;
			switch( inEvent )
			{
			case WsServiceEvent.COMPLETE:
				// On completion the title hides and the login UI continues, flagged as coming from
				// the play button.
				Show(false);
				SetDisabled( false );
				UiRegister._FromPlayBtn = true;
				UiLogIn.pInstance.ServiceLoginEventHandler(inType, inEvent, inProgress, inObject, inUserData);
				break;

			case WsServiceEvent.ERROR:
				// A failed login still starts the game through PlayGame.
				Debug.LogError( "Error logging in." );
				SetDisabled( false );
				PlayGame();
				break;
			}
		}
	}

	public bool IsMathBlasterPageVisible()
	{
		return mBkgMathBlasterPage.IsVisible();
	}
	
	private void DidFailToLoadMoreApps()
	{
		// Both more-apps callbacks clear the shown flag and make the title interactive again.
		_IsChartBoostMoreAppsShown = false;
		SetInteractive( true );
	}
	
	private void DidFinishMoreApps()
	{
		_IsChartBoostMoreAppsShown = false;		
		SetInteractive( true );
	}
	
	public	void	PromptRegistration( bool show, bool showRegisterPage)
	{
		// Hides the title, opens the login UI on the login or register page, and makes this title
		// the register dialog's master.
		SetVisibility(false);
		UiLogIn.pInstance.ShowRegisterUI( show, showRegisterPage);
		ObjRefManager.pInstance._UiRegister.SetMasterDB( this );
	}
	
	public UiInterface RegisterUI(UiInterface master)
	{
		// Like PromptRegistration but with a caller-chosen master; returns the register UI, or
		// null when it is missing, after the login UI has already been opened.
		Show( false );
		_UiLogin.ShowRegisterUI( true, true);
		if(ObjRefManager.pInstance._UiRegister != null)
		{
			ObjRefManager.pInstance._UiRegister.SetMasterDB( master );
			return ObjRefManager.pInstance._UiRegister;	
		}		
		return null;
	}
		
	public void OnHighScoresDone()
	{
		// Reverses the high scores click: splash children and buttons are shown again and the flag
		// is cleared so prompts and ads can resume.
		for(int i=0;i<mSplash.GetNumChildren();i++)
		{
			mSplash.FindChildItemAt(i).SetVisibility(true);
		}
		ShowButtons(true);
		mIsHighScoresVisible = false;
	}
	
	public void ShowButtons(bool isVisible)
	{
		mBtnPlay.SetVisibility(isVisible);
		mBtnParent.SetVisibility(isVisible);
		// The more-games and phone icons are left alone while the MathBlaster page is shown, so
		// the page keeps the more-games icon hidden.
		if(!mBkgMathBlasterPage.IsVisible())
		{
			ShowMoreGamesIcon(isVisible);
			SetPlayPhoneIconVisible(isVisible);
		}
	}
	public UiIAP EnableStore(GameObject msgObject)
	{
		// Creates the store from its prefab and points its messages at msgObject; callers here
		// pass this title, and OnIAPClosed re-enables it.
		GameObject		storeItemsUIobj			= Instantiate(RsResourceManager.LoadAssetFromResources("PfUiIAP")) as GameObject;
		UiIAP			uiIAP					= storeItemsUIobj.GetComponent<UiIAP>();
		uiIAP._MessageObject					= msgObject;
        
		return uiIAP;
	}
	
	public static void ResetUserInfo()
	{
		// Clears the identity kept across screens: the user id when a UserInfo exists, the current
		// child, the parent info and the display name.
		if(UserInfo.pInstance != null)
			UserInfo.pInstance.UserID = null;
	
		UiLogIn.pCurrentChildData = null;
		LoginManager.pInstance.pParentInfo = null;
		UserInfo.pDisplayName = string.Empty;
	}
	
	public static void ShowPromptMsgDB(string inMessage, GameObject inCallbackObj)
	{
		// A plain notice carries no promo action to its OK.
		if(mPromptMsg != null && mPromptMsg.message != inMessage)
			mPromptMsg = null;
		// Static, so any screen can show a notice; mGenericDB holds only the latest dialog, and
		// OnPromptMsgDBClose destroys that one.
		mGenericDB = Instantiate(RsResourceManager.LoadAssetFromResources("PfUiGenericDB")) as GameObject;
		mGenericDB.name = "Hyper Blaster";
		UiGenericDB uiGenericDB = mGenericDB.GetComponent<UiGenericDB>();
		// The dialog is made exclusive over the shared mask, and its OK and close go to
		// inCallbackObj by method name.
		SetExclusive(uiGenericDB, GameSettings.pInstance._MaskTexture);
		uiGenericDB.SetButtonVisibility(false, false, true, true);
		uiGenericDB._MessageObject = inCallbackObj;
		uiGenericDB._OKMessage = "OnPromptMsgDBOK";
		uiGenericDB._CloseMessage = "OnPromptMsgDBClose";
		
		uiGenericDB.SetText(inMessage, false);
	}
	
	public void OnPromptMsgDBClose()
	{
		// Destroys the dialog, then clears the disabled state and exclusive mode.
		Destroy(mGenericDB);
		SetDisabled( false );
		SetExclusive(null, null);
	}
	
	/// <summary>
	/// Acts on the promo message picked in Update; a plain prompt shown since has cleared it.
	/// </summary>
	public void OnPromptMsgDBOK()
	{
		// The dialog is closed first, so the actions below run with the title enabled for input
		// again.
		OnPromptMsgDBClose();
		
		if(mPromptMsg != null)
		{
			// LINK and MORE_GAMES both open the message's action as a URL; STORE opens the in-app
			// store as holding the store button does; REGISTERATION opens registration only while
			// no username is remembered.
			if(mPromptMsg.actionType == PromptMsg.ActionType.LINK)
			{
				 Application.OpenURL(mPromptMsg.action);
			}
			else if(mPromptMsg.actionType == PromptMsg.ActionType.STORE)
			{
				SetVisibility(false);
				enabled = false;
				EnableStore(this.gameObject);
			}
			else if(mPromptMsg.actionType == PromptMsg.ActionType.REGISTERATION)
			{
				if(!UnityEngine.PlayerPrefs.HasKey("REM_USER_NAME"))
				{
					RegisterUI(this);
				}
			}
			else if(mPromptMsg.actionType == PromptMsg.ActionType.MORE_GAMES)
			{
				Application.OpenURL(mPromptMsg.action);
			}
			else
			{
				UtDebug.LogError("Invalid Action Type!!!");
			}
		}

	}
		
	public System.Collections.IEnumerator CheckAvatarDisplayName()
	{
		// When online and logged in with a ready user who has no display name, shows the name
		// picker with its close button hidden and waits frame by frame for a choice.
		bool	nameNotSaved	= false;
		if(Application.internetReachability != NetworkReachability.NotReachable && LoginManager.pInstance.pIsLoggedIn)
		{ 
			UtDebug.Log(" ----------  ShowUsernameSelectionUI   ----------- username = " + UserInfo.pDisplayName);
			if(UserInfo.pIsReady && (string.IsNullOrEmpty(UserInfo.pDisplayName)) )
			{
				Debug.LogWarning(">>>>>>>>>>>   INISTANTIATING  PfUiIsername <<<<<<<<<< " + _GlobalExclusiveInt);				
				GameObject uiUserNameSelect   = (GameObject)Instantiate(RsResourceManager.LoadAssetFromResources("PfUiUsername"));
				UiUsernameMain usernameMain = (UiUsernameMain) uiUserNameSelect.GetComponent("UiUsernameMain");
				UiItem closeBtn = usernameMain.FindItem("CloseBtn");
				closeBtn.SetVisibility(false);
				
				while(!usernameMain.IsUsernameSelected())
				{
					yield return 0;
				}				
				// If the name still was not saved, a notice is shown and the level is not loaded.
				if(string.IsNullOrEmpty(UserInfo.pDisplayName))
				{					
					Debug.LogWarning("***********BLASTER NAME WAS NOT SAVED***********");
					UiLogIn.ShowDB( _NoNameSavedTxt.GetLocalizedString(), gameObject );
					nameNotSaved	= true;
				}
				// The picker is destroyed whether or not the name was saved.
				Destroy(uiUserNameSelect);

			}
		}
		// Every other path, including offline or logged-out play, loads the cycle level.
		if(!nameNotSaved)
		{
			RsResourceManager.LoadLevel( "SpaceCycle" );
		}
	}
	
	public void OnDBClose()
	{
		// Closing the login dialog also starts the game and resets the cycle orientation.
		UiLogIn.pInstance.OnDBClose();
		PlayGame();
		_GameManager.ResetCycleOrientaion();
	}
	
	public void OnIAPClosed()
	{
		// Counterpart of the store paths, which hid and disabled the title.
		enabled = true;
		SetVisibility(true);
	}
	
	private bool IsRegBonusRewarded()
	{
		// Returns false only when a UserInfo exists and the key made of the user id plus REG_BONUS
		// is not 1. A missing key reads 0, so a new user gives false, and a missing UserInfo gives
		// true.
		if(UserInfo.pInstance != null && ( PlayerPrefs.GetInt(UserInfo.pInstance.UserID + "REG_BONUS") != 1))
		{
			return false;
		}	
		return true;
	}
	
	public override void SetVisibility(bool t)
	{
		// Keeps the menu buttons in step with the title's own visibility.
		base.SetVisibility( t );
		ShowButtons( t );
		SetPlayPhoneIconVisible(t);
	}
	
	private void OnEnable()
	{
		// Buttons are shown on enable only after the one-time setup; the buddy list is initialized
		// on each enable.
		if(_Ready)
		{
			ShowButtons(true);
		}
		
		SetPlayPhoneIconVisible(true);
		
		BuddyList.Init();
	}

	private void OnDisable()
	{
		// Hides the more-games icon while the title is disabled, e.g. during the store or play.
		SetPlayPhoneIconVisible(false);
		ShowMoreGamesIcon(false);
	}

	private void SetPlayPhoneIconVisible(bool isVisible)
	{
		
	}

	
	public void UpdateNotificationCount( int inCount )
	{
		// inCount is a change added to the running total, e.g. 3 then -3 brings it back to 0 and
		// hides the badge; the badge is updated only when it exists.
		mNotificationCount	+= inCount;
		if(mSocialNotifications != null)
		{
			mSocialNotifications.SetVisibility( mNotificationCount > 0 );
			mSocialNotifications.SetText( mNotificationCount.ToString() );
		}

	}

	public static void LoadInterfaceScene( SocialInterfaceType inInterfaceType )
	{
		// Passes the user id and the requested screen to the social scene through static fields,
		// so they are still there after the level load; requires UserInfo.pInstance to be set.
		SocialSceneLoadHandler.pUserID				= UserInfo.pInstance.UserID;
		SocialSceneLoadHandler.pSocialInteraceType	= inInterfaceType;
		UiCursorManager.SetDefaultCursor("Loading", true);
		RsResourceManager.LoadLevel( "CycleSocial" );
	}

	public void showRegistrationPage()
	{
		// Opens the registration page; Update calls this when the profile screen asked for
		// registration.
		_NotificationUpdated = false;
		Show(false);
		PromptRegistration(true, true);
	}
	
	public void FailedToLoadPHMoreGames()
	{
		// When the more-games view fails, resets its request flag and opens the store search
		// instead.
		pIsMoreGamesCalled = false;
		_IsChartBoostMoreAppsShown = true;
		Application.OpenURL("market://search?q=pub:Example Studio");	
	}

	public override void OnDestroy()
	{
		// Drops references to the other dialogs on destruction.
		base.OnDestroy();
		_UiNetError					=null;
		_UiLogin					=null;
		_UiCycleOptions				=null;
		_UIParents					=null;
		_UiExitGameDB				=null;
	}

	void ShowMoreGamesIcon(bool isShown)
	{
		// The more-games icon follows the enabled state of its component, when that component
		// exists.
		if(ObjRefManager.pInstance._UiMoreGames)
		{
			ObjRefManager.pInstance._UiMoreGames.enabled = isShown;
		}
	}
	
	private void OnMoreGamesClosed()
	{
		// The social network icon is hidden while more games is open and shown again afterwards.
		SocialGameNetwork.ShowIcon(true);
	}

	private void OnMoreGamesOpened()
	{
		SocialGameNetwork.ShowIcon(false);
	}

	public void DisplayNookMoreGames()
	{
	}
}
