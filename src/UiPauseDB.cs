/*
 * Pause dialog with Continue, Quit, Help and Store buttons. Continue unpauses the game and
 * restores cursor auto-hide and the HUD, Quit tears down the level through the HUD and game
 * manager, and Help hands over to the HUD's help. Store acts only after a press is held longer
 * than _SecToWaitToProcessClick, timed across ProcessMouseDown calls. A press starts the timer,
 * and hover exit or a click resets it.
 */
using UnityEngine;

//----------------------------------------------------------------------
// Ui interface class
public class UiPauseDB : UiInterface
{
	public UiCycleHUD _UiCycleHUD;
	private UiItem mBtnContinue;
	private UiItem mBtnQuit;
	private UiItem mBtnHelp;
	private UiItem mBtnStore;
	public float _SecToWaitToProcessClick = 3.0f;
	bool mIsHoldingButton;
	float mSecElapsed;
	
	public override void Initialize()
	{
		base.Initialize();
		mBtnContinue = base.FindItem("ContinueBtn");
		mBtnQuit = base.FindItem("QuitBtn");
		mBtnHelp = base.FindItem("HelpBtn");
		mBtnStore =  base.FindItem("StoreBtn");
	}
	
	public bool OnBackButtonPressed()
	{
		// Acts only while the dialog is visible and interactive and Quit is visible. Returning
		// true tells the caller the press was used.
		if(_Visible && !_NotInteractive && mBtnQuit.IsVisible())
		{
			ProcessClicked(mBtnQuit);	
			return true;
		}
		return false;
	}
	
	public void QuitToMainMenu()
	{
		ProcessClicked(mBtnQuit);
	}
	
	public override void ProcessMousePress (UiItem item)
	{
		base.ProcessMousePress (item);	
		mIsHoldingButton = true;
		mSecElapsed = 0;
	}
	
	public override void ProcessHoverExit (UiItem item)
	{
		base.ProcessHoverExit (item);
		mIsHoldingButton = false;
		mSecElapsed = 0;	
	}
	
	public override void ProcessMouseDown (UiItem item)
	{
		base.ProcessMouseDown (item);
		if(mIsHoldingButton)
		{
			// Adds frame time while the button is held. With the default 3.0, Store opens on the
			// first call after more than three seconds.
			mSecElapsed += Time.deltaTime;
			if(mSecElapsed > _SecToWaitToProcessClick)
			{
				mIsHoldingButton = false;
				mSecElapsed = 0;
				if(item == mBtnStore)
				{
					// When this returns true, the store isn't opened and the pause dialog stays as
					// it is.
					if(PairDataPlayerPrefs.ShowOfflineOrConnectionErrorDB(null))
					{
						return;
					}
					// OnIAPClosed is the counterpart that re-enables and reshows this dialog.
					CycleGameManager.pInstance.PopUpStore(gameObject);
					enabled = false;
					SetVisibility(false);
				}
			}
		}
	}

	public override void ProcessClicked(UiItem item)
	{
		base.ProcessClicked(item);
		mIsHoldingButton = false;
		mSecElapsed = 0;
		if(item == mBtnContinue) 
		{
			SetVisibility(false);

			UiCursorManager.SetAutoHide(true);
			UiCursorManager.SetHoverAutoHide(true);
			UiCursorManager.pCursorManager.mHideCursorTimer = 0;
			
			CycleGameManager.pInstance.PauseGame(false);
			_UiCycleHUD.UpdatePauseStatus(false);
			_UiCycleHUD.SetSkipBtnInteractive(true);
			if(CycleGameManager.pInstance._CheckSkipButtonState)
			{
				_UiCycleHUD.ShowTutorialSkip(true);
			}
		}
		
		else if(item == mBtnQuit)
		{
			SetVisibility(false);
			
			// Saved and restored so that only the two slides below use the short duration.
			float saveSlideDur = _UiCycleHUD._SlideDuration;
           	//We want to process all of this stuff this frame
			_UiCycleHUD._SlideDuration = 0.01f;
			_UiCycleHUD.Slide(false); 
			_UiCycleHUD.SlideContent(false);
			_UiCycleHUD._SlideDuration = saveSlideDur;
			
			_UiCycleHUD.UpdatePauseStatus(false);
			_UiCycleHUD._InGameState = false;
			CycleGameManager.pInstance.ResetGame();
			
			CycleGameManager.pInstance.OnLevelReady();
			ChallengeInfo.pActiveChallenge = null;

			//Show the interstitial whenever the pause screen quit button is pressed
			CycleGameManager.pInstance.LoadChartBoostInterstitial();

			CycleGameManager.pInstance._CheckSkipButtonState = false;
			_UiCycleHUD.ShowTutorialSkip(false);
			_UiCycleHUD.SetSkipBtnInteractive(true);
			_UiCycleHUD.SetVisibility(false);
		}
		else if (item == mBtnHelp)
		{
			SetVisibility(false);
			_UiCycleHUD.ShowHelp();
		}
		MarkInputProcessed();
	}
	
    private void OnIAPClosed()
    {
		enabled = true;
		SetVisibility(true);
    }
	
	public override void OnDestroy()
	{
		base.OnDestroy();
		_UiCycleHUD = null;
	}
	
	public override void SetVisibility(bool visible)
	{
		base.SetVisibility(visible);
		// The screen is kept awake while this dialog is hidden, and may sleep while it is shown.
		ScreenManager.pInstance.pNeverSleep = !visible;
	}
}
