/*
 * Runs the main menu screen. Button clicks hide this screen and open play, high scores,
 * leaderboards, the cheats console, the social scene, inventory or the title level, usually after
 * checking network and login. The store opens only after its button is held long enough, tracked
 * by the press, hold and hover-exit handlers through mIsHoldingButton and mSecElapsed. Separately,
 * the message board loaded in Start calls back once messages arrive, and unread challenges and
 * friend requests are added to a badge count. Closing callbacks from the other screens show this
 * one again.
 */
using UnityEngine;

public class UiHBSocial : UiInterface 
{
	private UiItem mBtnPlay;
	private UiItem mBtnHighScores;
	private UiItem mBtnStore;
	private UiItem mBtnInventory;
    private UiItem mBtnSocial; 
    private UiItem mBtnBack;
    private UiItem mSocialNotifications;
    private UiItem mBtnLeaderBoard;
    private UiItem mBtnAchieveMentsCheats;

	public Vector2 _FriendsButtonPos	= new Vector2 (-15, 80);
	/// <summary>
	/// Hold time in seconds that must be exceeded before the store opens.
	/// </summary>
	public float _SecToWaitToProcessClick = 3.0f;
	/// <summary>
	/// Set by a press and cleared by hover exit, by the store opening, or by the inventory click.
	/// Elapsed time builds up only while this is true.
	/// </summary>
	private bool mIsHoldingButton	=	false;
	private float mSecElapsed	=	0;
	private MessageListInstance mMessageBoard;
    /// <summary>
    /// Running badge total. It is only added to and never reset here.
    /// </summary>
    private int mNotificationCount;
    public int _FriendReqAprovalReward = 40;

    public UiCycleChallenges _UiChallenge;

	/// <summary>
	/// Achievements are fetched only for a logged-in user who has none loaded yet, so reopening the
	/// menu does not fetch them again. Enemy counts are fetched whether or not the user is logged
	/// in.
	/// </summary>
	public override void Initialize()
	{
		base.Initialize();
        mBtnPlay = FindItem("BtnPlay");
        mBtnHighScores = FindItem("BtnHighScores");
        mBtnInventory = FindItem("BtnInventory");
        mBtnStore = FindItem ("BtnStore");
        mBtnSocial = FindItem ("BtnSocial");
        mBtnBack = FindItem("BtnBack");
        mSocialNotifications = FindItem ("TxtNotifications");
        mBtnLeaderBoard = FindItem("BtnLeaderBoards");
        mBtnAchieveMentsCheats = FindItem("BtnAchievementsCheats");

        if (LoginManager.pInstance.pIsLoggedIn)
        {
            UtDebug.Log("User Logged In");
            if (GameSettings.pInstance.pUserAchievement == null)
            {
                UtDebug.Log("Initiate AchieveMents");
                GameSettings.pInstance.GetUserAchieveMents();
            }
        }
		GameSettings.pInstance.GetDestroyedEnemiesCount();
		GameSettings.pInstance.GetDodgedEnemiesCount ();
	}

	public override void Start()
	{
		base.Start ();
		// The load is keyed by the child ID and finishes through OnUsetMessagesReceived, which
		// then updates the badge.
		mMessageBoard = MessageListInstance.Load(LoginManager.pInstance.pChildID,"MBOnlineProfile",OnUsetMessagesReceived);
	}

	public override void Update()
	{
		base.Update ();
        if (IsVisible())
        {
            // The achievement board is created only after slide entries exist and only while no
            // board exists, so later frames skip it.
            if (GameSettings.pInstance.pAchSlideBoard.Count > 0 && GameSettings.pInstance.pAchBoard == null)
            {
                GameSettings.pInstance.InitializeAchBoard();
            }
        }
	}

	/// <summary>
	/// Counts unread challenges and friend requests and pays the reward for approved friend
	/// requests. Other message types are ignored.
	/// </summary>
	private void OnUsetMessagesReceived()
	{
		if (mMessageBoard.mCombinedMessages == null)
		{
			UtDebug.Log("Combined Message list is null");
			return;
		}

		int totalNewNotifications = 0;
		foreach( CombinedListMessage msg in mMessageBoard.mCombinedMessages)
		{
			switch((CombinedMessageType)msg.MessageType)
			{
			case CombinedMessageType.eCHALLENGE:
				ChallengeInfo challengeInfo = WsWebService.ServiceCall.ProcessResultValue<ChallengeInfo>(msg.MessageBody);
				if(challengeInfo != null)
				{
					// check those which are read challnages and put in list
					if(PairDataPlayerPrefs.GetInt(LoginManager.pInstance.pChildID+challengeInfo.ChallengeID ,0) == 0)
					{                            
						totalNewNotifications ++;                                            
					}
				}
				else
				{
					UtDebug.LogError("ChallengeInfo is null (failed to deserialize)");
				}
				break;
			case CombinedMessageType.eMESSAGE:
				MessageInfo info = WsWebService.ServiceCall.ProcessResultValue<MessageInfo>(msg.MessageBody);
                if (info != null)
                {
                    if(info.MessageID != null )
                    {
                        switch (info.MessageTypeID.Value)
                        {
                        case (int)MessageOnlineType.eBuddiesApprovedMeBack:
                            // if Message is not read
                            if (PairDataPlayerPrefs.GetInt(UserInfo.pInstance.UserID + info.UserMessageQueueID, 0) == 0)
                            {
                                PairDataPlayerPrefs.SetInt(UserInfo.pInstance.UserID + info.UserMessageQueueID, 1);
                                // Give Reward
                                int coins = PairDataPlayerPrefs.GetInt(UserInfo.pInstance.UserID + "Coins", 0) +_FriendReqAprovalReward;
                                PairDataPlayerPrefs.SetInt(UserInfo.pInstance.UserID + "Coins", coins);
                            }
                            break;
                        case (int)MessageOnlineType.eBuddiesRequestedMe:
                            {
                                // An unset key reads as 0, so a friend request counts as new until
                                // a nonzero value is stored under its queue ID.
                                if (UnityEngine.PlayerPrefs.GetInt(string.Empty + info.UserMessageQueueID, 0) == 0)
                                {
                                    totalNewNotifications++;
                                }
                            }
                            break;
                        default:
                            break;
                        }
                    }
                }
				break;

			}
		}


        UpdateNotificationCount(totalNewNotifications);
    }


	/// <summary>
	/// The count is added to the existing total, so callbacks of 2 and then 3 show "5". The badge
	/// shows only while the total is above zero.
	/// </summary>
	public void UpdateNotificationCount(int inCount)
	{
        mNotificationCount += inCount;
		if (mSocialNotifications !=null)
		{
			mSocialNotifications.SetVisibility(mNotificationCount>0);
			mSocialNotifications.SetText(mNotificationCount.ToString());
		}
	}

	public override void ProcessClicked(UiItem item)
	{
		base.ProcessClicked(item);

		if (item == mBtnPlay)
		{
            	SetVisibility(false);
            	CycleGameManager.pInstance.PlayGame();
		}
		else if (item == mBtnHighScores)
		{
            // When online, a user with a UserID gets the online high scores and anyone else gets
            // the offline table. When offline, a user who is not logged in gets the offline table,
            // while a logged-in user gets an alert and the menu stays visible.
            if (Application.internetReachability != NetworkReachability.NotReachable)
            {
                SetVisibility(false);

                if (UserInfo.pInstance != null &&
                    UserInfo.pInstance.UserID != null)
                {
                    HighScores.LaunchHighScoresMenu(HighScores.eLaunchPage.eHighScores, gameObject);
                }
                else
                {
                    CycleGameManager.pInstance._UiHighScoresOffline.SetVisibility(gameObject, true);
                }
            }
            else
            {
                if (!LoginManager.pInstance.pIsLoggedIn)
                {
                    SetVisibility(false);
                    CycleGameManager.pInstance._UiHighScoresOffline.SetVisibility(gameObject, true);
                    // Clears input left over from this click so the offline screen that just
                    // opened does not also react to it.
                    Input.ResetInputAxes();
                }
                else
                {
                    GameUtilities.Alert(UiLogIn.GetStrings()._NoNetworkTitleMsg.GetLocalizedString(), UiLogIn.GetStrings()._NoNetworkMsg.GetLocalizedString());
                }
            }
		}
        else if (item == mBtnLeaderBoard)
        {
            // if no internet, launch message dialog and return

            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                // The dialog sends OnPromptMsgDBOK back to this object, which closes the dialog
                // and restores the menu.
                LoginManager.pInstance.ShowOkMessageDialog("You are not connected to internet.", "OnPromptMsgDBOK", gameObject);
                return;
            }
            // if not logged in, launch message dialog and return
            if (!LoginManager.pInstance.pIsLoggedIn)
            {
                LoginManager.pInstance.ShowOkMessageDialog("Please Login First.", "OnPromptMsgDBOK", gameObject);
                return;
            }
            // Nothing opens unless achievement data is present. The menu stays visible in that
            // case.
            if (GameSettings.pInstance.pUserAchievement)
            {
                SetVisibility(false);
                GameSettings.pInstance.InitializeLoadingGear();
                GameObject leaderBoardChild = Instantiate(RsResourceManager.LoadAssetFromResources("PfUiLeaderBoard")) as GameObject;
                UiLeaderBoard uiLBD = leaderBoardChild.GetComponent<UiLeaderBoard>();
                // The leaderboard calls OnLeaderBoardClosed when it closes, which shows this menu
                // again.
                uiLBD.mCallBack = OnLeaderBoardClosed;
                uiLBD.Self = leaderBoardChild;
            }
        }
        else if (item == mBtnAchieveMentsCheats)
        {

            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                LoginManager.pInstance.ShowOkMessageDialog("You are not connected to internet.", "OnPromptMsgDBOK", gameObject);
                return;
            }

            if (!LoginManager.pInstance.pIsLoggedIn)
            {
                LoginManager.pInstance.ShowOkMessageDialog("Please Login First.", "OnPromptMsgDBOK", gameObject);
                return;
            }

            if (GameSettings.pInstance.pUserAchievement)
            {
                UiConsole._Visible = true;
            }
        }

		else if (item == mBtnSocial)
		{
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                LoginManager.pInstance.ShowOkMessageDialog("You are not connected to internet.", "OnPromptMsgDBOK", gameObject);
                return;
            }
            if (!LoginManager.pInstance.pIsLoggedIn)
            {
                LoginManager.pInstance.ShowOkMessageDialog("Please Login First.", "OnPromptMsgDBOK", gameObject);
                return;
            }
            // Lesson data is copied into the GameSettings instance before the social scene loads.
            GameSettings.pInstance.packetTable = CycleGameManager.pInstance._LessonMenu.GetPacketTable();
            GameSettings.pInstance.pLessonFile = CycleGameManager.pInstance._LessonMenu.GetLessonFile();
			SetVisibility(false);
			LoadInterfaceScene(SocialInterfaceType.BUDDYLIST);
		}
		else if (item == mBtnInventory)
		{
			// Clears the hold state so the inventory press cannot later count toward the store
			// hold.
			mIsHoldingButton = false;
			mSecElapsed	=	0;
			SetVisibility(false);
			CycleGameManager.pInstance.ShowInventory(true,gameObject);
		}
        else if (item == mBtnBack)
        {
            // The enemy counts are saved after the title level load has been requested.
            SetVisibility(false);
            RsResourceManager.LoadLevel("Title");
			GameSettings.pInstance.SaveDestroyedEnemiesCount();
			GameSettings.pInstance.SaveDodgedEnemiesCount();
        }
        else if (item.GetName() == "BtnChallenges")
        {
            SetVisibility(false);
            _UiChallenge.SetVisibility(true);
        }
	}
    private void OnLeaderBoardClosed()
    {
        SetVisibility(true);
    }

    // Callback For High Score Screen
    private void OnHighScoresDone()
    {
        SetVisibility(true);
    }

    // Call Back From message Bar
    public void OnPromptMsgDBOK()
    {
        LoginManager.DestroyGenericDB(null);
        SetDisabled(false);
        SetVisibility(true);
    }
	public void LoadInterfaceScene(SocialInterfaceType inInterfaceType)
	{
        // The target user and interface type are stored in static fields before the level load, so
        // the handler has them when the social scene starts.
        SocialSceneLoadHandler.pUserID = UserInfo.pInstance.UserID;
        SocialSceneLoadHandler.pSocialInteraceType = inInterfaceType;
		
        UiCursorManager.SetDefaultCursor("Loading", true);
		RsResourceManager.LoadLevel("CycleSocial");
	}
	public override void ProcessMousePress(UiItem item)
	{
		base.ProcessMousePress (item);
		// Each press restarts the hold timer from zero.
		mIsHoldingButton = true;
		mSecElapsed = 0;
	}

	public override void ProcessHoverExit(UiItem item)
	{
		base.ProcessHoverExit (item);
		// Moving off the item cancels the hold, so the timer must start again from a new press.
		mIsHoldingButton = false;
		mSecElapsed = 0;
	}
	/// <summary>
	/// Each call while held adds the frame time. Once the total passes the threshold, the hold
	/// state resets and the store opens, but only if the held item is the store button. If called
	/// once per frame at 60 fps with the default of 3, this takes about three seconds.
	/// </summary>
	public override void ProcessMouseDown (UiItem item)
	{
		base.ProcessMouseDown (item);
		if (mIsHoldingButton)
		{
			mSecElapsed += Time.deltaTime;

			if (mSecElapsed > _SecToWaitToProcessClick)
			{
				mIsHoldingButton = false;
				mSecElapsed = 0;
				if (item == mBtnStore)
				{
					GoToStore();
				}
			}
		}
	}

	/// <summary>
	/// The store receives this object as its caller, and this menu is hidden.
	/// </summary>
	public void GoToStore()
	{
		CycleGameManager.pInstance.PopUpStore(gameObject);
		SetVisibility(false);
	}
	private void OnCycleInventoryClose()
	{
		CycleGameManager.pInstance.ShowInventory(false);
		SetVisibility(true);
	}
	private void OnIAPClosed()
	{
		SetVisibility(true);
   	}
}
