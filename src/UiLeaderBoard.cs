/*
 * Leaderboard screen with two toggle tabs, achievements and high scores, plus a close button.
 * Initialize builds both menus, shows high scores first and hides the achievements menu. Clicks
 * are ignored until the achievement list is ready and the high-scores web service reports done.
 * Choosing high scores destroys the current panel, launches a new one and looks it up again. Close
 * destroys both menus and the Self object, then invokes the optional callback.
 */
using UnityEngine;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public class UiLeaderBoard : UiInterface
{
    UiItem mAchievements;
    UiItem mHighScores;
    UiItem mClose;
    /// <summary>
    /// Current high-scores panel component; it is replaced each time the high-scores tab is chosen.
    /// </summary>
    private UiHighScores highscoresObj;
    public OnLeaderBoardClose mCallBack;
    public GameObject Self;

    public override void Initialize()
    {
        base.Initialize();

        mAchievements = FindItem( "BtnAchieveMents" );
        mHighScores = FindItem( "BtnHighScores" );
        mClose = FindItem( "BtnClose" );

        GameSettings.pInstance.InitializeUserAchieveMentsMenu();

        InitializeHighScoresMenu();
        highscoresObj = (UiHighScores)HighScores.mHighScoresInterface.GetComponent("UiHighScores");
        highscoresObj.SetVisibility(true);
		// The active tab is made non-interactive so it can't be clicked again. The active tab gets
		// SetStateUp(true) and the other tab false, the same pattern ProcessClicked follows.
		mHighScores.SetInteractive( false );
        mAchievements.SetInteractive( true );
        ((UiToggleButton)mHighScores).SetStateUp(true);
        ((UiToggleButton)mAchievements).SetStateUp(false);
        GameSettings.pInstance.pUiAchievementMenu.SetVisibility(false);
    }

    public override void Update()
    {
        base.Update();

        //hide loading gear
        if(GameSettings.pInstance.pUserAchievement &&    GameSettings.pInstance.pUserAchievement.IsAchieveMentListReady ) {
            // Checked every frame, so the loading indicator is removed as soon as the achievement
            // list becomes ready.
            GameSettings.pInstance.DestroyLoadingGear();
        }
    }

    private void OnLeaderBoardClosed() {
        SetVisibility(true);
    }

    public override void ProcessClicked( UiItem item )
    {
        // All click handling, base.ProcessClicked included, is skipped until both data sources are
        // ready. Early clicks are dropped, not queued.
        if (GameSettings.pInstance.pUserAchievement.IsAchieveMentListReady && highscoresObj.IsWebServiceDone()) {
            base.ProcessClicked( item );

            if ( item == mAchievements )
            {
                item.SetInteractive( false );
                mHighScores.SetInteractive(true);
                ((UiToggleButton)mAchievements).SetStateUp(true);
                ((UiToggleButton)mHighScores).SetStateUp(false);
                GameSettings.pInstance.pUiAchievementMenu.SetVisibility(true);
                highscoresObj.SetVisibility(false);
            }
            else if ( item == mHighScores )
            {
                // With no connection the switch is abandoned before any state changes, so the
                // achievements tab stays active.
                if (!UtUtilities.IsConnectedToWWW())
                {
                    GameUtilities.Alert(UiLogIn.GetStrings()._NoNetworkTitleMsg.GetLocalizedString(),
                    UiLogIn.GetStrings()._NoNetworkMsg.GetLocalizedString());

                    return;
                }

                item.SetInteractive( false );
                mAchievements.SetInteractive(true);
                ((UiToggleButton)mAchievements).SetStateUp(false);
                ((UiToggleButton)mHighScores).SetStateUp(true);
                GameSettings.pInstance.pUiAchievementMenu.SetVisibility(false);

                // The old panel is destroyed, then a new one is launched and fetched again, so
                // highscoresObj refers to the newly launched panel.
                highscoresObj.DestroyUiHighScoresObj();
                InitializeHighScoresMenu();
                highscoresObj = (UiHighScores)HighScores.mHighScoresInterface.GetComponent("UiHighScores");
                highscoresObj.SetVisibility(true);
            }
            else if (item == mClose)
            {
                if (highscoresObj != null) {
                    highscoresObj.DestroyUiHighScoresObj();
                }

                GameSettings.pInstance.DestroyUserAchieveMentsMenu();

                // The callback runs after Destroy is requested. Unity removes Self only at the end
                // of the frame.
                Destroy(Self);
                if (mCallBack != null) {
                    mCallBack();
                }
            }
        }
    }

    /// <summary>
    /// Online, a user with a UserID gets the MyScores page and anyone else gets the offline
    /// high-score UI. Offline, a logged-out user gets the offline UI and input is reset, while a
    /// logged-in user only gets a no-network alert.
    /// </summary>
    void InitializeHighScoresMenu()
    {
        if (UtUtilities.IsConnectedToWWW())
        {
            if (UserInfo.pInstance != null && UserInfo.pInstance.UserID != null)
            {
                HighScores.LaunchHighScoresMenu(eLaunchPage.MyScores, gameObject);
            }
            else
            {
                CycleGameManager.pInstance._UiHighScoresOffline.SetVisibility(gameObject, true);
            }
        }
        else
        {
            if (LoginManager.pInstance.pIsLoggedIn is false)
            {
                CycleGameManager.pInstance.pHighscoreNavigateFromRewards = true;
                CycleGameManager.pInstance._UiHighScoresOffline.SetVisibility(gameObject, true);

                // Input.ResetInputAxes sets all axes and buttons back to zero for the rest of the
                // frame.
                Input.ResetInputAxes();
            }
            else
            {
                GameUtilities.Alert(UiLogIn.GetStrings()._NoNetworkTitleMsg.GetLocalizedString(), 
                    UiLogIn.GetStrings()._NoNetworkMsg.GetLocalizedString());
            }
        }
    }

}
