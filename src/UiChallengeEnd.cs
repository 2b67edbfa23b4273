/*
 * End-of-game panel that requests the score payout, reports whether the active challenge was won
 * or lost, and offers replay, high scores, close and challenge-a-friend. GetPayout is the entry
 * point: it shows the panel disabled with a loading cursor, starts the payout request and sets the
 * result text. ServiceEventHandler re-enables the panel when the payout answer or error arrives.
 * The challenge button loads a friend picker from an asset bundle, and the picker's selection
 * callbacks send the challenge using the game, level, difficulty and score that GetPayout stored.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;

public class UiChallengeEnd : UiInterface
{
	/// <summary>
	/// Receives the PlayAgain and OnCloseChallenge messages. When it is null, the replay,
	/// high-score and OK buttons only hide the panel.
	/// </summary>
	[HideInInspector]
	public GameObject	_MessageObject			= null;
	/// <summary>
	/// Needs at least three slash-separated parts: the first two form the bundle path and the third
	/// is the asset name.
	/// </summary>
	public string		_ChallengeFriendUiURL	= null;
	public string		_RecommendedGamesDataFileName = null;
	
	private UiItem		mTxtGameOver			= null;
	private UiItem		mBtnChallenge			= null;
	private UiItem		mBtnReplay				= null;
	private UiItem		mBtnHighScores			= null;
	private UiItem		mBtnOK					= null;
	private UiToggleButton[] mStarRating		= null;
	/// <summary>
	/// Appended to the payout module name for members, so a module named "Race" becomes
	/// "RaceMember".
	/// </summary>
	public string		_PayoutMemberPostfix 	= "Member";
	private int			mRank					= 0;
	private int			mScore					= 0;
	private int			mGameID					= 0;
	private int			mGameLevelID			= 0;
	private int			mGameDifficulty			= 0;
	
    public int		    _ChallengeExpiryDurationDays    = 7;
    public LocaleString	_ChallengeTryAgainText          = new LocaleString("Nice Try! Why dont you try again.");
    public LocaleString	_ChallengeCompleteText          = new LocaleString("Amazing! you beat [Name]'s challenge");
    public int _WonChallengeAchievementID = 134;
    public int _ChallengeWonRewards = 40;
    
    LocaleString			mGameOverText;
    
    /// <summary>
    /// Friends challenged since the last GetPayout. The list is handed to the friend picker and
    /// cleared at the start of each GetPayout.
    /// </summary>
    List<string> mPrevChallengedFriends = new List<string>();
    
    
	#region Initialization

    /// <summary>
    /// Must run before GetPayout or ProcessClicked, because both use the items found here. The
    /// designer text and text ID of TxtGameOver are copied into mGameOverText, so the plain
    /// game-over line can be restored after a challenge result has replaced it.
    /// </summary>
    public override void Initialize()
    {
		base.Initialize();

		mTxtGameOver    = FindItem("TxtGameOver");
        mBtnChallenge   = FindItem("BtnChallenge");
        mBtnReplay      = FindItem("BtnReplay");
        mBtnHighScores  = FindItem("BtnHighScores");
        mBtnOK          = FindItem("BtnOK");

        mGameOverText = new LocaleString(mTxtGameOver.mItemInfo._Text);
        mGameOverText._ID = mTxtGameOver.mItemInfo._TextID;
    }

	void XmlLoadEventHandler(string inURL, RsResourceLoadEvent inEvent, float inProgress, object inObject)
	{
		if(inEvent.Equals(RsResourceLoadEvent.COMPLETE)) 
		{
			string data		= (string)inObject;
			
			using (StringReader sr = new StringReader(data)){
			}
		}
	}

#endregion
	
	#region Event Handling
    public override void ProcessClicked(UiItem item)
    {
		base.ProcessClicked(item);
        
        // Hides and deactivates this panel before loading the picker; OnSelectFriendClose or
        // OnSelectFriendDone reactivates it. For example, "ui/friends/Picker" loads the asset
        // "Picker" from the bundle "ui/friends".
        if (item.GetName() == "BtnChallenge")
        {
            SetVisibility(false);
        	gameObject.SetActive(false);
            string[] parts = _ChallengeFriendUiURL.Split('/');
            RsResourceManager.LoadAssetFromBundle(parts[0] + "/" + parts[1], parts[2], OnFriendChallengeUiReady, typeof(GameObject));
        }
        else if (item == mBtnReplay)
        {
			SetVisibility(false);
        	if(_MessageObject != null)
				_MessageObject.SendMessage("PlayAgain", null, SendMessageOptions.DontRequireReceiver);
        }
        else if (item == mBtnHighScores)
        {
			SetVisibility(false);
		    // High scores are launched with this game object as the caller, and OnHighScoresDone
		    // shows the panel again.
		    if(_MessageObject != null)
                HighScores.LaunchHighScoresMenu(eLaunchPage.LAUNCH_CUSTOM_GAME_SCORE, gameObject);
        }
        else if(item == mBtnOK)
        {
			SetVisibility(false);
	        if(_MessageObject != null)
	        	_MessageObject.SendMessage("OnCloseChallenge", null, SendMessageOptions.DontRequireReceiver);
        }
    }
    
    /// <summary>
    /// Runs when the friend-picker load reports an event; only COMPLETE instantiates the picker,
    /// and other events are ignored.
    /// </summary>
    void OnFriendChallengeUiReady(string inURL, RsResourceLoadEvent inEvent, float inProgress, object inObject)
    {
        if(inEvent == RsResourceLoadEvent.COMPLETE)
        {
            GameObject go   = (GameObject) GameObject.Instantiate((GameObject)inObject);
            UiSelectFriend friendUi = go.GetComponent<UiSelectFriend>();
            
            friendUi.Init(mPrevChallengedFriends, gameObject);
            // Removing each handler before adding it keeps it from being subscribed twice.
            friendUi.OnSelectionDone -= OnSelectFriendDone;
            friendUi.OnSelectionClose -= OnSelectFriendClose;
            friendUi.OnSelectionDone += OnSelectFriendDone;
            friendUi.OnSelectionClose += OnSelectFriendClose;
        }
    }

#endregion


	#region payout service calls
	
	#region star / thumbs up rating

    // Handles clicking events on any of the stars
    public void UpdateStarClick(int starIndex)
    {
		// An index above the star count is ignored, and an index equal to the count selects every
		// star. With five stars and index 3, stars 0–2 get SetStateUp(false) and stars 3–4 get
		// SetStateUp(true); index 0 raises them all.
		if(starIndex > mStarRating.Length)
		{
			return;
		}

        mRank = starIndex;
        for (int i = 0; i < mRank; i++)
        {
			mStarRating[i].SetStateUp(false);
        }

        for (int i = mRank; i < mStarRating.Length; i++)
        {
			mStarRating[i].SetStateUp(true);
        }
    }
    
	public void DisableStarClick(bool isDisable)
	{
		for(int i = 0; i < mStarRating.Length; i++)
		{
			mStarRating[i].SetDisabled(isDisable);
		}	
	}

    #endregion


    public void GetPayout(string moduleName, int gameID, int gameLevelID, int difficulty, bool isMultiPlayer, int score, int ratingCategory, ChallengeType inType)
    {
        GetPayout(moduleName, gameID, gameLevelID, difficulty, isMultiPlayer, score, ratingCategory, inType, false, false, false);
    }

    public void GetPayout(string moduleName, int gameID, int gameLevelID, int difficulty, bool isMultiPlayer, int score, int ratingCategory, ChallengeType inType, bool isDisableChallenge, bool isDisablePlayAgain, bool isDisableHighscores)
    {
        mPrevChallengedFriends.Clear();

        // The panel stays disabled under a loading cursor until ServiceEventHandler receives the
        // payout result or an error.
        SetVisibility(true);
        SetDisabled(true);
        
        UiCursorManager.SetDefaultCursor("Loading", true);

		// Members are paid from a separate module whose name ends with _PayoutMemberPostfix.
		if(SubscriptionInfo.pIsMember)
			moduleName				= moduleName + _PayoutMemberPostfix;
        
        // These values are kept for OnSelectFriendDone, which sends the challenge with them.
        mScore = score;
        mGameID = gameID;
        mGameLevelID = gameLevelID;
        mGameDifficulty = difficulty;

        WsWebService.GetPayout(moduleName, score, ServiceEventHandler, null);

        // Challenging is blocked when gameID is -1, when multiplayer is off, or when the score is
        // zero or less. Only in the remaining case does isDisableChallenge decide.
        if(gameID == -1)
        {
            mBtnChallenge.SetDisabled(true);
        }
        else if(UserInfo.pInstance.MultiplayerEnabled == false)
        {
            mBtnChallenge.SetDisabled(true); 
        }
		else if(mScore <= 0)
        {
            mBtnChallenge.SetDisabled(true);
        }
        else
        {
            mBtnChallenge.SetDisabled(isDisableChallenge);
        }
        
        // Read before the completion check; its UserID identifies the challenger named in the win
        // text.
        ChallengeInfo info = ChallengeInfo.pActiveChallenge;
        
        
        
        ChallengeResultState result = ChallengeInfo.CheckForChallengeCompletion(gameID, gameLevelID, difficulty, mScore, inType);
        if(result == ChallengeResultState.FAIL)
        {
            mTxtGameOver.SetText(_ChallengeTryAgainText.GetLocalizedString());
        }
        else if(result == ChallengeResultState.WIN)
        {
            if(GameSettings.pInstance.pUserAchievement)
            {
                GameSettings.pInstance.pUserAchievement.ProcessAchieveMents(AchieveMentType.WinChallenges, 0);
            }
            
            // Won coins build up in a per-user preference whose key is the user ID followed by
            // "Coins". With 100 stored and the default reward of 40, the value 140 is written.
            string prefKey      = UserInfo.pInstance.UserID + "Coins";
            int coins           = PairDataPlayerPrefs.GetInt(prefKey, 0) + _ChallengeWonRewards;
            PairDataPlayerPrefs.SetInt(prefKey, coins);
            
            // The challenger's name comes from the buddy list when the list is ready and holds a
            // non-empty name. Otherwise the text is shown without the name substituted, and the
            // name is requested so UpdateName can fill it in later.
            bool foundValidName     = false;
            if(BuddyList.pIsReady)
            {
                Buddy buddy         = BuddyList.pInstance.GetBuddy(info.UserID.ToString());
                if(buddy != null)
                {
                    string displayName   = buddy.DisplayName;
                    if(!string.IsNullOrEmpty(displayName))
                    {
                        foundValidName  = true;
                        
                        string winText  = _ChallengeCompleteText.GetLocalizedString();
                        winText         = winText.Replace("[Name]", displayName);
                        mTxtGameOver.SetText(winText);
                    }
                }
            }
            
            if(!foundValidName)
            {
                mTxtGameOver.SetText(_ChallengeCompleteText.GetLocalizedString());
                WsWebService.GetDisplayNameByUserID(info.UserID.ToString(), ServiceEventHandler, null);
            }
        }
        else
        {
            // No challenge result applies, so the default game-over text captured in Initialize is
            // shown.
            mTxtGameOver.SetText(mGameOverText.GetLocalizedString());
        }
    }
	
    /// <summary>
    /// A payout completion or error re-enables the panel and restores the arrow cursor, but only
    /// completion adds the returned total to the player's money. A name-lookup result updates the
    /// win text only when it is non-empty, and errors from that lookup are ignored.
    /// </summary>
    void ServiceEventHandler(WsServiceType inType, WsServiceEvent inEvent, float inProgress, object inObject, object inUserData)
    {
		if(inEvent == WsServiceEvent.COMPLETE)
		{
			switch(inType)
			{
            	case WsServiceType.PAYOUT:
					SetDisabled(false);
					UiCursorManager.SetDefaultCursor("Arrow", true);
					
            		int total = (int)inObject;
					Money.AddMoney(total, true);
            	break;
            
            	case WsServiceType.GET_DISPLAY_NAME_BY_USER_ID:
            	    if(inObject != null && !string.IsNullOrEmpty((string)inObject))
            	    {
            	        UpdateName((string)inObject);
            	    }
            	break;
			}
		}
		else if(inEvent == WsServiceEvent.ERROR)
		{
			if(inType == WsServiceType.PAYOUT)
			{
				SetDisabled(false);
				UiCursorManager.SetDefaultCursor("Arrow", true);
			}
		}
    }
    
    private void UpdateName(string inName)
    {
        string winText      = _ChallengeCompleteText.GetLocalizedString();
        winText             = winText.Replace("[Name]", inName);
        
        mTxtGameOver.SetText(winText);
    }

#endregion
    
    /// <summary>
    /// Reactivates and shows the panel that was hidden when the friend picker opened.
    /// </summary>
    public void OnSelectFriendClose()
    {
        gameObject.SetActive(true);
        SetVisibility(true);
    }
    
	/// <summary>
	/// An empty selection sends no challenge but still reactivates the panel.
	/// </summary>
	public void OnSelectFriendDone(List<string> friendsList)
	{    
		int count = friendsList.Count; 
		if(count > 0 )
		{
			Guid[] friends		= new Guid[count];
            
            if(GameSettings.pInstance.pUserAchievement)
            {
                // Per-user count of challenged players, stored capped at the MaxQuantity of
                // achievement group 2. For example, with 3 stored, 2 friends selected and a
                // maximum of 4, the value 4 is saved.
                string achieveKey   = UserInfo.pInstance.UserID + "ChallePlayers";
                int numClients      = PairDataPlayerPrefs.GetInt(achieveKey, 0);

                //No of Clients = Alredy Played with + Now Playing with
                numClients += friendsList.Count;
                
                //Clamping of the No of Clients based on the Achievements
                if(numClients >= GameSettings.pInstance.pUserAchievement._AchGrp[2]._QuantityInfo.MaxQuantity)
                {
                    PairDataPlayerPrefs.SetInt(achieveKey, GameSettings.pInstance.pUserAchievement._AchGrp[2]._QuantityInfo.MaxQuantity);   
                }
                else
                {
                    PairDataPlayerPrefs.SetInt(achieveKey, numClients);
                }

                GameSettings.pInstance.pUserAchievement.ProcessAchieveMents(AchieveMentType.ChallengePlayers, numClients);
            } 
                        
			// Each friend string must be GUID text, because new Guid throws a FormatException
			// otherwise. IDs already in mPrevChallengedFriends are not added a second time.
			for(int i=0; i < friendsList.Count; ++i)
			{
                if(!mPrevChallengedFriends.Contains(friendsList[i]))
                {
                    mPrevChallengedFriends.Add(friendsList[i]);
                }
				friends[i]				= new Guid(friendsList[i]);
			}
            
            Debug.Log("Game id " + mGameID + "\tlevle id\t" + mGameLevelID + "\tgame diff\t" + mGameDifficulty);
            // Uses the game, level, difficulty and score saved by the last GetPayout, and sets the
            // expiry to _ChallengeExpiryDurationDays.
            WsWebService.InitiateChallenge(friends, mGameID, mGameLevelID, mGameDifficulty, 268, mScore, _ChallengeExpiryDurationDays, null, null);
		}

		SetVisibility(true);
		gameObject.SetActive(true);		
	}
    
    public void OnHighScoresDone()
    {
        SetVisibility(true);
    }
    
    /// <summary>
    /// A rating answer is clamped to the range 0 through the star count before it is shown. The
    /// stars are re-enabled on both completion and error.
    /// </summary>
    public void OnGetRatingForUserEventHandler(WsServiceType inType, WsServiceEvent inEvent, float inProgress, object inObject, object inUserData)
    {
        if (inEvent == WsServiceEvent.ERROR)
        {
            DisableStarClick(false);
        }
        else if (inEvent == WsServiceEvent.COMPLETE)
        {
            if (inObject != null)
            {
                mRank = Mathf.Clamp((int)inObject, 0, mStarRating.Length);
                UpdateStarClick(mRank);
            }
            DisableStarClick(false);
        }
    }
}
