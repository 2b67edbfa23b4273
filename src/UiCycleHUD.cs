/*
 * Runs the in-game HUD for the cycle game on top of UiGameHUD: it covers pause, blasts, the shoot
 * button, health, the question timer, the score multiplier meter and challenge points. Initialize
 * must run first, because it looks up every named item and builds the slide items that Slide,
 * SlideContent and Restart use. Each frame, Update counts down the goal display and drives the
 * low-health blink and its looping sound. It also toggles the correct-answer highlight. Per-answer
 * calls to UpdateMultiplierBar raise the point multiplier, and the base class's EndScaleTo
 * callback chains the popup's grow and shrink steps.
 */
using UnityEngine;
using System.Collections.Generic;

public class UiCycleHUD : UiGameHUD
{
	public bool IsQuestionaire = false;
	
	private UiItem mPauseBtn = null;
	private UiItem mBlastsBkg = null;
	private UiItem mBlastsBtn = null;
	private UiItem mBlastsDisabled = null;
	private UiItem mShootBtn = null;
	private UiItem mHelpScreen = null;
	private UiItem mGoal = null;
	private UiItem mRapidFireInfo = null;
	private UiItem mQuestionImage = null;
	private UiItem mAnswerHighlight = null;
	private UiItem mNumQuestsAnswered = null;
	private UiItem mBtnSkip = null;
	private UiItem mBtnMultiplierMeter;
	private UiAnim2D mAniMultiplierBrain;
	private UiItem mAniMultiplierMeterBar;
	private UiItem mAniReloadingBar;
	private UiAnim2D mAniPointsMultiplier;

	private UiCycleSlideItem mMultiplierMeterSlideItem;
	
	private UiAnim2D mLoading;

	private UiCycleSlideItem mQuestionSlideItem;
	private UiCycleSlideItem mTimerSlideItem;
	private UiCycleSlideItem mLivesGroupSlideItem;
	private UiCycleSlideItem mHealthGroupSlideItem;
	private UiCycleSlideItem mNumQuestAnsweredSlideItem;
	
	public UiHelp _UiHelp;
	public float _GoalDisplayTime = 2f;
	/// <summary>
	/// Greater than zero only while the goal banner is shown; Update hides the banner when this
	/// reaches zero.
	/// </summary>
	private float mGoalDisplayTimer = 0f;
	public float _MaxTimeDur = 60f;
	public float _WarningVOTime = 10f;
	public float _WarningTime = 5f;
	public AudioClip _WarningSound;
	/// <summary>
	/// Keeps the timer warning to one play per timed round; ShowGameTime(true) clears it.
	/// </summary>
	private bool mIsWarningSoundPlayed = false;
	/// <summary>
	/// Base off-screen distance for slide items; Initialize adds the safe-area left inset so items
	/// still clear the screen on devices with cut-outs.
	/// </summary>
	private int slideAmount = 400;
	/// <summary>
	/// Order matters: SlideContent slides the last two entries, which are the pause button and the
	/// score group, so new items must not be appended after them.
	/// </summary>
	private List<UiCycleSlideItem> mSlideItems = new List<UiCycleSlideItem>();
	
	/// <summary>
	/// Counts down to the next toggle of the answer highlight; zero means no blinking.
	/// </summary>
	private float mAnswerBlinkTimer = 0f;
	private float mAnswerBlinkDuration = 0f;
	
	public UiPauseDB _UiPauseDB = null;
	[System.NonSerialized]
	public bool _Paused = false;
	public AudioClip _ShieldLowSound;
	/// <summary>
	/// Non-null only while the low-shield loop plays; Update sets it back to null on stop so the
	/// sound can start again later.
	/// </summary>
	private SnIChannel mShieldLowChannel = null;
	public bool _InGameState = false;
	private bool mIsGameTimerShown = true;
	public GameObject _StarBurstParticle;
	public Vector2 _StarBurstOffset = new Vector2(10, 10);
	public Color[] _MultiplierColorRange;
	public int _MaxNumMultiplierSections = 4;
	public float _BrainFlashSpeed = 0.3f;
	
	public float _MultiplierScaleTime = 2f;
	public float _MultiplierScaleIncrement = 1f;
	public float _MultiplierShrinkScale = 0.5f;
	public Vector2 _MultiplierShrinkPosOffset = new Vector2(-10f, 0f);
	public Vector2 _MultiplierMoveToOffset = new Vector2(-45,-30);
	
	/// <summary>
	/// Set by SetMultiplierBar as _MaxNumMultiplierSections times mNumOfAnsForSection; it is the
	/// answer count at which the meter is full.
	/// </summary>
	private int mTotalSections;
	private int mNumOfAnsForSection;
	private int mCurrPointMultiplier;
	/// <summary>
	/// Full-size scales captured once in Initialize; the meter and reload bars are later scaled as
	/// fractions of these.
	/// </summary>
	private Vector3 mMultiplierBarScale;
	private Vector3 mReloadinngBarScale;
	private bool mMaxMultiplierAnimPlayed;
	
	/// <summary>
	/// Original scale and position of the multiplier popup in mCurAniScoreItem; they are restored
	/// on reset. A null mCurAniScoreItem means no popup is animating.
	/// </summary>
	private Vector2 mOrigAniScoreScale;
	private Vector2 mOrigAniScorePosition;
	private UiItem mCurAniScoreItem;

	private UiItem mChallengePoints;
	
	public override void Initialize()
	{
		base.Initialize();
		useGUILayout = false;
		AvAvatar.pToolbar = this.gameObject;
		slideAmount += (int)Screen.safeArea.x;
		
		mLoading = (UiAnim2D)FindItem("AniLoading");
		mPauseBtn = FindItem("BtnScPause");
		mBlastsBkg = FindItem("AniScBlastsBkg");
		mBlastsBtn = FindItem("BtnBlasts");
		mBlastsDisabled = FindItem("BtnBlastsDisabled");
		if (mBlastsDisabled != null)
			mBlastsDisabled.mForceUpdate = true;
		mShootBtn = FindItem("BtnShoot");
		mHelpScreen = FindItem("AniScHelpScreen");
		mGoal = FindItem("AniScGoalAreaBkg");
		mRapidFireInfo = FindItem("AniScRapidFireInfo");
		mQuestionImage = mQuestionGroup.FindChildItem("ImageQuestion");
		mAnswerHighlight = mQuestionGroup.FindChildItem("AnswerHighlight");
		mNumQuestsAnswered = FindItem("BtnNumQuestsAnswered");
		mBtnSkip = FindItem("BtnSkip");
		mBtnMultiplierMeter = FindItem("AniScScoreMultiplierBkg");
		// These lookups have no null checks, so AniScScoreMultiplierBkg and BtnBlasts, with these
		// children, must exist in the layout.
		mAniMultiplierBrain = (UiAnim2D)mBtnMultiplierMeter.FindChildItem("AniMultiplierBrain");
		mAniMultiplierMeterBar = mBtnMultiplierMeter.FindChildItem("AniMultiplierMeterBar");
		mAniReloadingBar = mBlastsBtn.FindChildItem("AniReloadingBar");
		mAniPointsMultiplier = (UiAnim2D) FindItem("AniPointsMultiplier");
		mChallengePoints = FindItem("ChallengePoints");
		mMultiplierBarScale = mAniMultiplierMeterBar.GetScale();
		mReloadinngBarScale = mAniReloadingBar.GetScale();
		
		// Items in mSlideItems move together in Slide. Question, timer, answered-count and meter
		// items are held apart, moved only by SlideContent and reset one by one in Restart.
		mSlideItems.Add(new UiCycleSlideItem(mBlastsBkg, 0, -slideAmount));
		mSlideItems.Add(new UiCycleSlideItem(mBlastsBtn, -slideAmount, 0));
		mSlideItems.Add(new UiCycleSlideItem(mBlastsDisabled, -slideAmount, 0));
		mSlideItems.Add(new UiCycleSlideItem(mShootBtn, slideAmount, 0));
		mLivesGroupSlideItem = new UiCycleSlideItem(mLivesGroup, 0, -slideAmount);
		mSlideItems.Add(mLivesGroupSlideItem);
		mHealthGroupSlideItem = new UiCycleSlideItem(mHealthGroup, 0, -slideAmount);
		mSlideItems.Add(mHealthGroupSlideItem);
		mSlideItems.Add(new UiCycleSlideItem(mPauseBtn, 0, -slideAmount));
		mSlideItems.Add(new UiCycleSlideItem(mScoreGroup, 0, -slideAmount));
		mQuestionSlideItem = new UiCycleSlideItem(mQuestionGroup, 0, slideAmount);
		mTimerSlideItem = new UiCycleSlideItem(mTimerGroup, 0, -slideAmount);
		mNumQuestAnsweredSlideItem = new UiCycleSlideItem(mNumQuestsAnswered, 0, -slideAmount);
		mMultiplierMeterSlideItem = new UiCycleSlideItem(mBtnMultiplierMeter, slideAmount, 0);
	}
	
	/// <summary>
	/// Returns true when the back press was consumed. An open help panel closes first. In play, the
	/// press triggers the pause button. While paused it is always consumed, even when the pause
	/// button cannot be clicked.
	/// </summary>
	public bool OnBackButtonPressed()
	{
		if(_UiHelp.IsVisible())
		{
			_UiHelp.SetVisibility(false);
			return true;
		}
		else if(!_Paused)
		{
			if(_InGameState && _Visible && !_NotInteractive && 
				IsPauseBtnVisible() && mPauseBtn.IsInteractive())
			{
				ProcessClicked(mPauseBtn);
				return true;
			}
		}
		else
		{
			if(!_NotInteractive && mPauseBtn.IsVisible() && mPauseBtn.IsInteractive())
			{
				ProcessClicked(mPauseBtn);
			}
			
			//always return true during Pause mode.
			return true;
		}
		
		return false;
	}
	

	public override void Update()
	{
		base.Update();
		
		if(mGoalDisplayTimer > 0f)
		{
			mGoalDisplayTimer -= Time.deltaTime;
			if(mGoalDisplayTimer <= 0f)
			{
				mGoal.SetVisibility(false);
			}
		}
		
		UpdateTimer();
		
		// The float cast keeps the ratio fractional; for example, 2 of 10 health gives 0.2 and
		// blinks, while 0 health does not blink.
		if(((float)mHealthCount/mMaxHealthCount) <= 0.2f && ((float)mHealthCount/mMaxHealthCount) > 0)
		{
			
			// While the game is paused or input is blocked, the loop stops; clearing the channel
			// lets it restart once play resumes.
			if((CycleGameManager.pInstance._Paused) || (!CycleGameManager.pInstance._CycleController._AllowInput))
			{
				if(mShieldLowChannel != null)
				{
					mShieldLowChannel.Stop();
					mShieldLowChannel = null;
				}
			}
			else if(_ShieldLowSound != null && mShieldLowChannel == null)
			{
				mShieldLowChannel = SnChannel.Play(_ShieldLowSound, "HUD_Pool", false);
			}
			
			// Health Bar Blink Action
			float mod = Time.realtimeSinceStartup % 0.2f;
			mHealthGroup.FindChildItemAt(0).SetVisibility(mod < 0.1f);
			mHealthItem.SetVisibility(mod < 0.1f);
		}
		else
		{
			if(mShieldLowChannel != null)
			{
				mShieldLowChannel.Stop();
				mShieldLowChannel = null;
			}
			// Leaving the low band restores visibility so the bar never stays stuck hidden from a
			// blink phase.
			mHealthGroup.FindChildItemAt(0).SetVisibility(true);
			mHealthItem.SetVisibility(true);
		}
		
		// When the countdown expires it reloads from mAnswerBlinkDuration, so the highlight
		// toggles every 0.2 s until the timer is set to zero.
		if(mAnswerBlinkTimer > 0)
		{
			mAnswerBlinkTimer -= Time.deltaTime;
			if(mAnswerBlinkTimer <= 0)
			{	
				mAnswerBlinkTimer = mAnswerBlinkDuration;
				mAnswerHighlight.SetVisibility(!mAnswerHighlight.IsVisible());
			}
		}
	}
	
	/// <summary>
	/// Replaces help, countdown and game-over art with localized textures. Only the last frame of
	/// the first countdown animation is swapped.
	/// </summary>
	public void ProcessLocaleTextures()
	{
		mHelpScreen.mItemInfo._Bitmap = LoTextureSwapper.GetLocalizedTexture(mHelpScreen.mItemInfo._Bitmap);

		Texture tex = mCountDown.mItemInfo._AnimInfo[0]._Bitmaps[mCountDown.mItemInfo._AnimInfo[0]._Bitmaps.Length-1];
		mCountDown.mItemInfo._AnimInfo[0]._Bitmaps[mCountDown.mItemInfo._AnimInfo[0]._Bitmaps.Length-1] = LoTextureSwapper.GetLocalizedTexture(tex);
		mGameOver.mItemInfo._Bitmap = LoTextureSwapper.GetLocalizedTexture(mGameOver.mItemInfo._Bitmap);
		// Outside the editor the button skins are swapped too. The buttons are re-initialized with
		// their current skin, position and priority, and the casts require both to be UiButton.
		if(!Application.isEditor)
		{
			mShootBtn.mItemInfo._Skin.button.normal.background = LoTextureSwapper.GetLocalizedTexture(mShootBtn.mItemInfo._Skin.button.normal.background);
			mShootBtn.mItemInfo._Skin.button.hover.background = LoTextureSwapper.GetLocalizedTexture(mShootBtn.mItemInfo._Skin.button.hover.background);
			mShootBtn.mItemInfo._Skin.button.active.background = LoTextureSwapper.GetLocalizedTexture(mShootBtn.mItemInfo._Skin.button.active.background);
			mBlastsBtn.mItemInfo._Skin.button.normal.background = LoTextureSwapper.GetLocalizedTexture(mBlastsBtn.mItemInfo._Skin.button.normal.background);
			mBlastsBtn.mItemInfo._Skin.button.hover.background = LoTextureSwapper.GetLocalizedTexture(mBlastsBtn.mItemInfo._Skin.button.hover.background);
			mBlastsBtn.mItemInfo._Skin.button.active.background = LoTextureSwapper.GetLocalizedTexture(mBlastsBtn.mItemInfo._Skin.button.active.background);
			mBlastsDisabled.mItemInfo._Bitmap = LoTextureSwapper.GetLocalizedTexture(mBlastsDisabled.mItemInfo._Bitmap);
			UiButton tempbutton = (UiButton)mShootBtn;
			tempbutton.Initialize(mShootBtn.mItemInfo._Skin, mShootBtn.GetPosition().x, mShootBtn.GetPosition().y, mShootBtn.GetPriority());
			tempbutton = (UiButton)mBlastsBtn;
			tempbutton.Initialize(mBlastsBtn.mItemInfo._Skin, mBlastsBtn.GetPosition().x, mBlastsBtn.GetPosition().y, mBlastsBtn.GetPriority());
		}
	}
	
	// Timer
	private void UpdateTimer()
	{
		// Acts only while the timer runs, is shown and the game state is CONTENT_NORMAL. The
		// warning loops on the SFX_Time pool, which Restart and ShowGameTime(false) stop.
		if(mTimerOn)
		{
			if(mIsGameTimerShown)
			{
				if(CycleGameManager.pInstance.CurrentState != CycleGameState.CONTENT_NORMAL)
				{
					return;
				}
				
				if( mTimer < _WarningTime && !mIsWarningSoundPlayed && _WarningSound != null)
				{
					SnIChannel channel = SnChannel.Play(_WarningSound, "SFX_Time", false);
					if(channel != null)
					{
						channel.pLoop = true;
					}
					mIsWarningSoundPlayed = true;
				}
			}
		}
	}
	
	/// <summary>
	/// When the help screen is open, any click closes it. Closing resumes by starting the
	/// countdown, or reshows the pause dialog when paused.
	/// </summary>
	public override void ProcessClicked(UiItem item)
	{
		base.ProcessClicked(item);
		
	    if(item == mHelpScreen || mHelpScreen.IsVisible())
		{
			mHelpScreen.SetVisibility(false);
			if(!_Paused)
			{
				StartCountDown();
			}
			else
			{
				_UiPauseDB.SetVisibility(true);
			}
		}
		else if(item == mPauseBtn)
		{
			// The pause flag flips first, so the rest of this branch reads the new state.
			UpdatePauseStatus(!_Paused);
			
			UiCursorManager.SetAutoHide(!_Paused);
			
			Debug.Log("Pause State " + _Paused);
			if(!_Paused)
			{
				if(CycleGameManager.pInstance._CheckSkipButtonState)
				{
					mBtnSkip.SetVisibility(true);
				}
				UiCursorManager.SetHoverAutoHide(true);
				//to prevent immediately hiding the cursor again.
				UiCursorManager.pCursorManager.mHideCursorTimer = 0f;
			}
			else
			{
				if(CycleGameManager.pInstance._CheckSkipButtonState)
				{
					mBtnSkip.SetVisibility(false);
				}
				AdManager.pInstance.ShowAd(AdEventType.ButtonClicks, AdOption.ShowSmallAd);
				mGoal.SetVisibility(false);
			}
			
			Debug.Log("Pause State After " + _Paused);			
			// After the flag has flipped, the event object receives PauseGame with the new paused
			// state, and the pause dialog and skip button follow it.
			_EventObject.SendMessage("PauseGame", _Paused);			
			_UiPauseDB.SetVisibility(_Paused);
			SetSkipBtnInteractive(!_Paused);
		}
		else if(item == mBackBtn)
		{
			//go back to the tutorial mode
			Restart();
		}
		else if(item == mBtnSkip)
		{
			//skip the tutorial mode and proceed to game play.
			CycleGameManager.pInstance.SkipTutorial();
			SetVisibility(false);
		}
	}
	
	/// <summary>
	/// Stops the timer and its warning sound, then resets every slide item, including the four kept
	/// outside mSlideItems. It also clears the answer blink.
	/// </summary>
	public void Restart()
	{
		if(mTimerOn)
		{
			SetTimer(0f);
			SnChannel.StopPool("SFX_Time");
		}
		
		foreach(UiCycleSlideItem item in mSlideItems)
		{
			item.Reset();
		}
		mQuestionSlideItem.Reset();
		mTimerSlideItem.Reset();
		mNumQuestAnsweredSlideItem.Reset();
		mMultiplierMeterSlideItem.Reset();
		if(mBackBtn != null)
			mBackBtn.SetVisibility(false);
		if(mHelpBtn != null)
			mHelpBtn.SetVisibility(false);
		
		mAnswerBlinkTimer = 0;
		
		if(mAnswerHighlight != null)
			mAnswerHighlight.SetVisibility(false);
	}
	
	public void ShowHelp()
	{
		_UiHelp.SetVisibility(true);
	}
	
	/// <summary>
	/// Only changes the shoot button's displayed state; it has no effect if the button was not
	/// found.
	/// </summary>
	public void Fire(bool fire)
	{
		if(mShootBtn == null)
			return;
		if(fire)mShootBtn.SetState(UiItemState.SELECTED, false);
		else mShootBtn.SetState(UiItemState.NORMAL, false);
	}
	
	/// <summary>
	/// All three indicators AniScBlasts01 to AniScBlasts03 are hidden, then the first blasts of
	/// them are shown; for example, 2 shows 01 and 02. Counts above 3 ask for names that the null
	/// check skips.
	/// </summary>
	public void SetBlasts(int blasts)
	{
		if(mBlastsBtn != null && mBlastsBkg != null)
		{
			for(int i = 1; i <= 3; i++)
			{
				UiItem blastItem = mBlastsBkg.FindChildItem("AniScBlasts0"+i);
				if(blastItem != null)
				{
					blastItem.SetVisibility(false);
				}
			}
			
			if(blasts >= 0)
			{
				//make visible
				for(int i = 0; i < blasts; i++)
				{
					UiItem blastItem = mBlastsBkg.FindChildItem("AniScBlasts0"+(i+1));
					if(blastItem != null)
					{
						blastItem.SetVisibility(true);
					}
				}
			}
			// The reload bar shows for any positive count, and the disabled overlay shows only at
			// exactly zero.
			mAniReloadingBar.SetVisibility(blasts > 0);
			mBlastsDisabled.SetVisibility(blasts == 0);
		}
	}
	
	public void Blast(bool blast)
	{
		if(mBlastsBtn == null)
			return;
		if(blast)mBlastsBtn.SetState(UiItemState.SELECTED, false);
		else mBlastsBtn.SetState(UiItemState.NORMAL, false);
	}
	
	public void ToggleBlastBtn(bool disable)
	{
		mBlastsBtn.SetDisabled(disable);
	}
	
	/// <summary>
	/// percent is a 0 to 1 fraction of the original width; for example, 0.5 halves the x scale and
	/// leaves y unchanged.
	/// </summary>
	public void UpdateReloadingBar(float percent)
	{
		mAniReloadingBar.SetScale(mReloadinngBarScale.x * percent, mReloadinngBarScale.y);
	}
	
	public override void OnAnimEnd(UiAnim2D item, int aidx)
    {
        base.OnAnimEnd(item, aidx);
        // When the countdown ends, the pause button appears disabled while the HUD slides in.
        // EndMoveTo enables it when its move finishes. Outside tutorial mode the goal shows for
        // _GoalDisplayTime.
        if (item == mCountDown)
        {
            if (mPauseBtn != null)
            {
                mPauseBtn.SetVisibility(true);
                mPauseBtn.SetDisabled(true);
            }
            Slide(true);
			
			if(!CycleGameManager.pInstance._TutorialMode)
			{
				mGoal.SetVisibility(true);
				mGoalDisplayTimer = _GoalDisplayTime;
			}
        }
    }
	
	/// <summary>
	/// Slide per component
	/// </summary>
	public void Slide(bool down)
	{
		foreach(UiCycleSlideItem item in mSlideItems)
		{
			item.Slide(down, _SlideDuration);
		}
		
		// The challenge points panel follows the slide only while a challenge is active and not
		// yet achieved.
		if(ChallengeInfo.pActiveChallenge != null && !CycleGameManager.pInstance.pChallengeAchieved)
		{
			mChallengePoints.GetParentItem().SetVisibility(down);
		}
	}
	
	/// <summary>
	/// Slide all components together
	/// </summary>
	public void SlideContent(bool down)
	{
		mQuestionGroup.SetVisibility(true);
		mQuestionSlideItem.Slide(down, _SlideDuration);
		mNumQuestsAnswered.SetVisibility(true);
		mNumQuestAnsweredSlideItem.Slide(down, _SlideDuration);
		mBtnMultiplierMeter.SetVisibility(true);
		mMultiplierMeterSlideItem.Slide(down, _SlideDuration);
		mScoreGroup.SetVisibility(true);
		mPauseBtn.SetVisibility(true);
		mSlideItems[mSlideItems.Count-2].Slide(down, _SlideDuration);
		mSlideItems[mSlideItems.Count-1].Slide(down, _SlideDuration);
		SlideLivesItem(down);
		ShowGameTime(down, _MaxTimeDur);
		mTimerSlideItem.Slide(down, _SlideDuration);
		
		if(ChallengeInfo.pActiveChallenge != null && !CycleGameManager.pInstance.pChallengeAchieved)
		{
			mChallengePoints.GetParentItem().SetVisibility(down);
		}
	}
	
	public void SlideLivesItem(bool down)
	{
		mLivesGroupSlideItem.Slide(down, _SlideDuration);
		mHealthGroupSlideItem.Slide(down, _SlideDuration);	
	}
	
	public override void EndMoveTo(UiItem item)
	{
		if(item == mPauseBtn)
		{
			mPauseBtn.SetDisabled(false);
		}
	}
	
	/// <summary>
	/// The first question starts the timer; later questions leave a running timer alone.
	/// </summary>
	public override void SetQuestion(string question)
	{
        base.SetQuestion(question);
		
		if(!mTimerOn)
		{
			StartTimer();
		}
	}
	
	public void SetQuestion(Texture question)
	{
		if(mQuestionImage != null)
		{
			mQuestionImage.SetTexture(question);
		}
		
		if(!mTimerOn)
		{
			StartTimer();
		}
	}
	
	public void RemoveQuestionText()
	{
		if(mQuestionText != null)
		{
			mQuestionText.SetText(string.Empty);
		}
	}
	
	public void RemoveQuestionTexture()
	{
		if(mQuestionImage != null)
		{
			mQuestionImage.SetTexture(null);
		}
	}
	
	/// <summary>
	/// Show or hide game timer.
	/// </summary>
	/// <param name="isVisible">is visible?</param> 
	public void ShowGameTime(bool isVisible, float timeDur)
	{
		// Showing resets the timer and the warning flag so the warning can sound again; hiding
		// stops the SFX_Time pool that carries the warning loop.
		mIsGameTimerShown = isVisible;
		if(isVisible)
		{
			SetTimer(timeDur);
			mIsWarningSoundPlayed = false;
		}
		else
		{
			SnChannel.StopPool("SFX_Time");
		}
	}
	
	public override void PauseTimer(bool t)
	{
		base.PauseTimer(t);
	}
	
	public void ShowRapidFireInfo(bool isVisible)
	{
		if(isVisible)
		{
			mRapidFireInfo.SetVisibility(true);
		}
		else
		{
			mRapidFireInfo.SetVisibility(false);
		}
	}
	
	public int GetHealth()
	{
		return mHealthCount;
	}
	
	public void ShowTutorialSkip(bool isShown)
	{
		mBtnSkip.SetVisibility(isShown);
	}

	public void SetSkipBtnInteractive(bool isInteractive)
	{
		mBtnSkip.SetInteractive(isInteractive);
	}
	
	/// <summary>
	/// Shows the correct answer with a 0.2 s blink and pauses the question timer for as long as it
	/// is shown.
	/// </summary>
	public void UpdateCorrectAnswerDisplay(bool isDisplayCorrectAnswer)
	{
		if(isDisplayCorrectAnswer)
		{
			mAnswerBlinkDuration = mAnswerBlinkTimer = 0.2f;
		}
		else
		{
			mAnswerBlinkTimer = 0;
		}
		
		mAnswerHighlight.SetVisibility(isDisplayCorrectAnswer);
		PauseTimer(isDisplayCorrectAnswer);
	}
	
	public void SetQuestsAnsweredData(string numQuestionsAnswered)
	{
		if(mNumQuestsAnswered != null)
		{
			mNumQuestsAnswered.SetVisibility(true);
		}
		
		// The count text goes into the child named TxtQuestion.
		UiText textBox = (UiText) mNumQuestsAnswered.FindChildItem("TxtQuestion");
		if(textBox != null)
		{
			textBox.SetText(numQuestionsAnswered);
		}
	}
	
	public void SetQuestAnsweredUi(bool isVisible)
	{
		if(mNumQuestsAnswered != null)
			mNumQuestsAnswered.SetVisibility(isVisible);
	}
	
	public void StartLoading()
	{
		// Loops the loading animation until StartCountDown hides it.
		mLoading.Play(0, -1, 1f);
		mLoading.SetVisibility(true);
	}
	
	public override void StartCountDown()
	{
		base.StartCountDown();
		mLoading.SetVisibility(false);
	}
		
	/// <summary>
	/// Resets the meter to an empty bar at 1x. For example, 3 answers per section and 4 sections
	/// give mTotalSections = 12.
	/// </summary>
	public void SetMultiplierBar(int numOfAnsForSection)
	{
		mNumOfAnsForSection = numOfAnsForSection;
		mCurrPointMultiplier = 1;
		mTotalSections = _MaxNumMultiplierSections * mNumOfAnsForSection;
		UpdateMultiplierBar(0);
		mAniMultiplierBrain.Play("Still", -1, 1f);
		mMaxMultiplierAnimPlayed = false;
		mAniPointsMultiplier.SetVisibility(false);
		mAniPointsMultiplier.Stop();
		ResetPointMultiplierAnim();
	}
	
	public void UpdateMultiplierBar(int answerNumber)
	{
		// The multiplier rises by at most one per call. With 3 per section, answer 4 gives 1.33 >
		// 1, so 2x; answer 7 gives 3x and answer 10 gives 4x. Answer 13, past the full meter of 12
		// at 4x, gives 5x, after which neither condition holds.
		if((answerNumber <= mTotalSections && ((float)answerNumber / (float)mNumOfAnsForSection) > mCurrPointMultiplier) || 
			(answerNumber > mTotalSections && mCurrPointMultiplier == 4))
		{
			//increment the multiplier per section
			mCurrPointMultiplier++;
			ResetPointMultiplierAnim();
			PlayPointMultiplierAnim(mCurrPointMultiplier);
		}
		
		if(answerNumber <= mTotalSections)
		{
			//the value should be 0 - 1
			float barHeightPercent = (float)answerNumber/mTotalSections;
			float barHeightPx = 165;
			float pixelPerAnswer = barHeightPx/mTotalSections;
			
			mAniMultiplierMeterBar.SetScale(mMultiplierBarScale.x, mMultiplierBarScale.y * barHeightPercent);
			
			if(answerNumber != 0)
			{
				GameObject obj = (GameObject) Instantiate(_StarBurstParticle);
				Vector2 particlePos = mAniMultiplierMeterBar.GetScreenPosition();
				// Converts the bar's screen position into the HUD's _ScreenHorRes by _ScreenVerRes
				// layout units before placing the star burst.
				particlePos.x *= _ScreenHorRes/Screen.width;
				particlePos.y *= _ScreenVerRes/Screen.height;
				UiEmitter emitter = obj.GetComponent<UiEmitter>();
				if(emitter != null)
				{
					// The burst is offset by _StarBurstOffset and moved along y by one step per
					// answer, so it tracks the bar's filled height.
					emitter._Emitter._Position = particlePos + _StarBurstOffset + new Vector2(0, -pixelPerAnswer * answerNumber);
				}
			}
			
			UpdateBarColor(answerNumber);
		}

		UpdateBrainFlashing(answerNumber);
	}
	
	public void UpdateBarColor(int answerNumber)
	{
		// Uses answers over one section; with 3 per section, answer 1 gives 0.33 and color 0,
		// answer 2 gives 0.67 and color 1, and answer 3 or more gives color 2.
		// _MultiplierColorRange needs at least three entries.
		float percentOfOnePoint = (float)answerNumber/(float)mNumOfAnsForSection;
		
		if(percentOfOnePoint <= 0.5f)
		{
			mAniMultiplierMeterBar.ColorBlendTo(_MultiplierColorRange[0], _MultiplierColorRange[0], 10);
		}
		else if(percentOfOnePoint > 0.5f && percentOfOnePoint < 1)
		{
			mAniMultiplierMeterBar.ColorBlendTo(_MultiplierColorRange[1], _MultiplierColorRange[1], 10);
		}
		else if(percentOfOnePoint >= 1)
		{
			mAniMultiplierMeterBar.ColorBlendTo(_MultiplierColorRange[2], _MultiplierColorRange[2], 10);
		}
	}
	
	public void UpdateBrainFlashing(int answerNumber)
	{
		// At 1x the brain keeps the Still animation set by SetMultiplierBar.
		if(mCurrPointMultiplier == 1)
		{
			//multipler remain 1x
			return;
		}
		
		if(mAniMultiplierBrain != null)
		{
			if(answerNumber <= mTotalSections)
			{
				//Brain will flash at different speeds for different point multiplier
				mAniMultiplierBrain.Play("Flash", -1, _BrainFlashSpeed * mCurrPointMultiplier);	
			}
			else
			{
				mAniMultiplierBrain.Play("Highlight", -1, 1f);
				// Past the full meter the points multiplier animation plays once per round;
				// SetMultiplierBar clears the flag.
				if(!mMaxMultiplierAnimPlayed)
				{
					mMaxMultiplierAnimPlayed = true;
					
					if(mAniPointsMultiplier != null)
					{
						mAniPointsMultiplier.SetVisibility(true);
						mAniPointsMultiplier.Play("Play", -1, 1f);
					}
				}
			}
		}
	}
	
	public int GetPointMultiplier()
	{
		return mCurrPointMultiplier;
	}	
	
	private void PlayPointMultiplierAnim(int pointMultiplier)
	{
		// Starts only when no popup is active. The item grows to its original scale times (1 +
		// _MultiplierScaleIncrement) while moving by _MultiplierMoveToOffset. With an increment of
		// 1 it doubles, and EndScaleTo then shrinks it.
		UiItem aniItem = FindItem("AniScoreMultiplier" + pointMultiplier);
		if(aniItem != null && mCurAniScoreItem == null)
		{
			mCurAniScoreItem = aniItem;
			mOrigAniScoreScale = aniItem.GetScale();
			mOrigAniScorePosition = aniItem.GetPosition();
			aniItem.SetVisibility(true);
			aniItem.ScaleTo(Vector3.zero, mOrigAniScoreScale + mOrigAniScoreScale * _MultiplierScaleIncrement, _MultiplierScaleTime);
			aniItem.MoveTo(mOrigAniScorePosition + _MultiplierMoveToOffset, _MultiplierScaleTime);
		}
	}
	
	public override void EndScaleTo(UiItem item)
	{	
		// The second step shrinks the popup to _MultiplierShrinkScale of its original size, for
		// example half at 0.5. Only mGameOver's scale end is passed on to the base class.
		if(item == mCurAniScoreItem)
		{
			mCurAniScoreItem.ScaleTo(mCurAniScoreItem.GetScale(), mOrigAniScoreScale * _MultiplierShrinkScale, _MultiplierScaleTime);
			mCurAniScoreItem.MoveTo(mCurAniScoreItem.GetPosition(), mOrigAniScorePosition + _MultiplierShrinkPosOffset, _MultiplierScaleTime);
		}
		else if(item == mGameOver)
		{
			base.EndScaleTo(mGameOver);
		}
	}
	
	private void ResetPointMultiplierAnim()
	{
		// Restores the original scale and position before clearing, so the next popup records
		// unchanged values.
		if(mCurAniScoreItem != null)
		{
			mCurAniScoreItem.SetVisibility(false);
			mCurAniScoreItem.SetScale(mOrigAniScoreScale.x, mOrigAniScoreScale.y);
			mCurAniScoreItem.SetPosition(mOrigAniScorePosition.x, mOrigAniScorePosition.y);
		}
		mCurAniScoreItem = null;
	}	
	
	public bool IsPauseBtnVisible()
	{
		// Off-screen is judged by position: a negative coordinate, as after sliding the button
		// away, counts as not visible.
		Vector2 position = mPauseBtn.GetPosition();
		if(position.x >= 0 &&  position.y >= 0)
			return true;
		else
			return false;
	}
	
	public void UpdatePauseStatus(bool isPaused)
	{
		_Paused = isPaused;
		// The question group is hidden while paused.
		mQuestionGroup.SetVisibility(!isPaused);
	}
	
	public void UpdateChallengePoints(int points)
	{
		if(mChallengePoints != null)
		{
			mChallengePoints.SetText(points.ToString());
		}
	}
	
	private void ChallengeItemInVisible()
	{
		mChallengePoints.GetParentItem().SetVisibility(false);
	}
	
	public void FlashChallengeItem(float interval, int loopTimes)
	{
		if(mChallengePoints != null && mChallengePoints.GetParentItem() != null && loopTimes > 0)
		{
			// Only schedules the panel to hide after interval times loopTimes seconds, for example
			// 0.5 × 4 = 2 s, through Invoke by method name.
			Invoke("ChallengeItemInVisible", interval*loopTimes);
		}
	}
	
	public override void AddScore(int ds)
	{	
		base.AddScore(ds);
		// The first time the score passes a positive challenge target, the challenge is marked
		// achieved and the panel hides at once. The flag then keeps Slide and SlideContent from
		// showing the panel again.
		if(CycleGameManager.pInstance && !CycleGameManager.pInstance.pChallengeAchieved && 
			(CycleGameManager.pInstance.pChallengePts > 0 && mScore > CycleGameManager.pInstance.pChallengePts))
		{
			FlashChallengeItem(CycleGameManager.pInstance._ChallengeFlashTimeInterval, CycleGameManager.pInstance._ChallengeFlashLoopCount);
			CycleGameManager.pInstance.pChallengeAchieved = true;
			mChallengePoints.GetParentItem().SetVisibility(false);
		}
	}
	
	public override void OnDestroy ()
	{
		base.OnDestroy ();
		// After base cleanup, the inspector-assigned objects and clips are released.
		_EventObject = null;
		_CountDownSFX = null;
		_GameOverSound = null;
		_WarningSound = null;
		_UiPauseDB = null;
		_ShieldLowSound = null;
		_StarBurstParticle = null;
	}
}
