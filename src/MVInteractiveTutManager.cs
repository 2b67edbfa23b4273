/*
 * Runs a data-driven tutorial whose inspector-defined steps each play a voice clip and apply
 * enable, visibility, interactivity or flash actions to named UI interfaces and items. Progress is
 * an index into _TutSteps, stored in one PairData record shared by every manager. The first
 * manager to start requests that record, and Update reads the index once it arrives. StartTutorial
 * finds or loads the tutorial UI, then SetupTutorialStep saves, plays the voice, applies the
 * actions and calls the subclass hook. A voice stop, a Space skip or OnUserEventDone advances the
 * index, an idle timer replays the step, and an index at or past the step count ends the tutorial.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
	
[Serializable]
public class MVInteractiveTutItem
{
    public string _Button;
	public MVInteractiveTutActions _Action;
}

/// <summary>
/// Names an interface resolved through TutorialManager, with an action for the interface itself and
/// actions for its items.
/// </summary>
[Serializable]
public class MVInteractiveTutInterface
{
    public string _Interface;
	public MVInteractiveTutItem[] _Items;
	public MVInteractiveTutActions _Action;
}

/// <summary>
/// The voice clip comes from _VO when _VO_URL is empty, otherwise from a bundle download.
/// </summary>
[Serializable]
public class MVInteractiveTutStep
{
    public AudioClip _VO;
    public string _VO_URL;
	/// <summary>
	/// When false, the step advances by itself once its voice ends; when true, only OnUserEventDone
	/// for this index moves on and Space cannot skip it.
	/// </summary>
	public bool _WaitForUserEvent = false;
	/// <summary>
	/// _Interfaces are applied when the step is set up, _StepEndInterfaces when its voice ends.
	/// </summary>
	public MVInteractiveTutInterface[] _Interfaces;
    public MVInteractiveTutInterface[] _StepEndInterfaces;
    /// <summary>
    /// Save writes the index only for steps with this set; an index past the last step is always
    /// written.
    /// </summary>
    public bool _SaveProgress;
}

public class MVInteractiveTutManager : MonoBehaviour
{
	/// <summary>
	/// Static, so every manager subclass reads and writes the same pair record, each under its own
	/// key names.
	/// </summary>
	protected static PairData mPairData = null;
	public int _PairID;
	public string _TutIndexKeyName;
	public string _TutorialDB;
	public string _OnlineTutIndexKeyName;
	public bool _CanRepeatOnIdle = true;
	public float _IdleRepeatInterval = 30.0f;
	public MVInteractiveTutStep[] _TutSteps;
	protected ObStatus mStatus = null;
	protected int mCurrentTutIndex = 0;
	/// <summary>
	/// Set by the Space key so a COMPLETE sound event ends the step the same way STOP does.
	/// </summary>
	protected bool mSkipTutorial = false;
	private bool mIsPairDataReady = false;
	protected float mIdleRepeatTimer;
	protected int mOnlineTutIndex = 0;
	/// <summary>
	/// Static as well: only the first manager whose Start runs issues the load, using its own
	/// _PairID, until Reset clears it.
	/// </summary>
	private static bool mIsPairDataRequested = false;
	protected static GameObject mLoadingGear = null;
	/// <summary>
	/// Starts paused, so StartTutorial does nothing until PlayTutorial is called.
	/// </summary>
	protected bool mIsTutorialPaused = true;
	protected UiInterface mTutorialDB = null;

	public static PairData pPairData {
		get { return mPairData; }
		set { mPairData = value; }
	}
	
	public bool pIsPairDataReady { get{ return mIsPairDataReady; } }
	
	public static bool pIsPairDataRequested {
		get { return mIsPairDataRequested; }
		set { mIsPairDataRequested = value; }
	}
	
	public int pCurrentTutIndex { get{return mCurrentTutIndex;} }
	
	public UiInterface pTutorialDB {
		get { return mTutorialDB; }
	}
	
	public virtual void Start()
    {
		mStatus = GetComponent<ObStatus>();
		if (!mIsPairDataRequested)
		{
			mIsPairDataRequested = true;
			PairData.Load(_PairID, new PairDataEventHandler(TutPairDataEventHandler), null, false);
		}
    }
    
	private void TutPairDataEventHandler(PairData pData, object inUserData)
	{
		// Only stores the data; the first Update that sees it reads the indices.
		mPairData = pData;
	}
	
    protected virtual void InitializePairDataValues()
    {
        // Without pair data both indices keep their current values, yet the status is still marked
        // ready.
        if (mPairData != null)
        {
        	mOnlineTutIndex = mPairData.GetIntValue(_OnlineTutIndexKeyName, 0);
			mCurrentTutIndex= mPairData.GetIntValue(_TutIndexKeyName, 0);
        }
        if (mStatus != null)
		{
			mStatus.pIsReady = true;
		}
    }
    
    public virtual void Save()
    {
    	// A negative index is never written.
    	if (mPairData != null && mCurrentTutIndex > -1)
		{
			if (mCurrentTutIndex < _TutSteps.Length)
			{
				MVInteractiveTutStep step = _TutSteps[mCurrentTutIndex];
				if(step._SaveProgress)
				{
					mPairData.SetValueAndSave(_TutIndexKeyName, (mCurrentTutIndex).ToString());
				}
			}
			else
			{
				mPairData.SetValueAndSave(_TutIndexKeyName, (mCurrentTutIndex).ToString());
			}
		}
	}
	
	public virtual void ForceSave(int inIdx)
	{
		if (mPairData != null)
		{
			// The index changes only when pair data exists; without it both memory and store are
			// left untouched.
			mCurrentTutIndex = inIdx;
			mPairData.SetValueAndSave(_TutIndexKeyName, (mCurrentTutIndex).ToString());
		}
	}
	
	public virtual void ForceSave()
	{
		ForceSave(mCurrentTutIndex);
	}
	
	public virtual bool PlayHelpVO()
	{
		if (mCurrentTutIndex < _TutSteps.Length)
		{
			PlayTutorialStepVO(_TutSteps[mCurrentTutIndex]);
			return true;
		}
		return false;
	}
	
	private void PlayTutorialStepVO(MVInteractiveTutStep tutStep)
	{
		if(tutStep != null)
		{
			if(String.IsNullOrEmpty(tutStep._VO_URL))
			{
				if(tutStep._VO != null)
				{
					SnChannel.Play(tutStep._VO, "VO_Pool", 0, true, gameObject);
				}
			}
			else
			{
				// The URL needs exactly three slash-separated parts: the first two form the bundle
				// path and the third the asset name, so "a/b/c" loads asset "c" from bundle "a/b".
				string[] input = tutStep._VO_URL.Split('/');
				if(input.Length == 3)
				{
					RsResourceManager.LoadAssetFromBundle(input[0]+"/"+input[1],
														input[2],
														new RsResourceEventHandler(SoundDownloadEventHandler), typeof(AudioClip));
				}
				else
				{
					UtDebug.LogError("Sound file path name is not complete!!!");
				}
			}
		}
	}
	
    /// <summary>
    /// Caches the downloaded clip on the step whose _VO_URL it was loaded from (the loader calls back
    /// with that path), even if the index has moved since the request.
    /// </summary>
    public void SoundDownloadEventHandler(string inURL, RsResourceLoadEvent inEvent, float inProgress, object inObject)
	{
		if(inEvent == RsResourceLoadEvent.COMPLETE)
		{
			if(inObject != null)
			{
				foreach(MVInteractiveTutStep step in _TutSteps)
				{
					if(step._VO_URL == inURL)
						step._VO = (AudioClip)inObject;
				}
				// Plays as soon as it arrives, whichever step is current by then.
				SnChannel.Play((AudioClip)inObject, "VO_Pool", 0, true, gameObject);
			}
			else
			{
				UtDebug.LogError("Sound file missing!!!");
			}
		}
		else if(inEvent == RsResourceLoadEvent.ERROR)
		{
			UtDebug.LogError("Error downloading the tutorial sound file!!!");
		}
	}
	
	public virtual bool IsTutorialComplete()
	{
		// Also reports complete when pair data is missing, not only when the index is past the
		// last step.
		if (mPairData != null && mCurrentTutIndex < _TutSteps.Length)
		{
			return false;
		}
		
		return true;
	}
	
	public virtual bool IsOnlineTutorialComplete()
	{
		// MuttPodInteractiveTutManager writes 9 through MarkOnlineTutorialFinish, which this
		// treats as done; pair data must already be loaded.
		return (mPairData.GetIntValue(_OnlineTutIndexKeyName, 0) >= 9);
	}
	
	public void MarkOnlineTutorialFinish(int inIdx)
	{
		if (mPairData != null)
		{
			mPairData.SetValueAndSave(_OnlineTutIndexKeyName, inIdx.ToString());
		}
	}
	
	public virtual void PauseTutorial()
	{
		mIsTutorialPaused = true;
		SnChannel.StopPool("VO_Pool");
	}
	
	public virtual void PlayTutorial()
	{
		mIsTutorialPaused = false;
		StartTutorial();
	}
	
	public virtual void StartTutorial()
	{
		if (mIsTutorialPaused) return;
		mIdleRepeatTimer = _IdleRepeatInterval;
		
		if (mCurrentTutIndex < 0)
		{
			mCurrentTutIndex = 0;
		}
		
		// Stops any playing clip so a replayed or new step never overlaps the previous voice.
		SnChannel.StopPool("VO_Pool");
		if (mCurrentTutIndex < _TutSteps.Length)
		{
			if(mTutorialDB == null)
			{
				// LoadTutorialDBEvent names the instantiated copy _TutorialDB, so later calls find
				// it here by name.
				GameObject DBObject = GameObject.Find(_TutorialDB);
				if(DBObject != null)
				{
					mTutorialDB = DBObject.GetComponent<UiInterface>();
				}
			}
			
			if(mTutorialDB == null)
			{
				// The bundle RS_DATA/<name>.unity3d is loaded and this call returns;
				// LoadTutorialDBEvent sets up the step once it arrives.
				UiCursorManager.SetDefaultCursor("Loading");
				RsResourceManager.LoadAssetFromBundle("RS_DATA/"+_TutorialDB+".unity3d"
                                                    , _TutorialDB
                                                    , new RsResourceEventHandler(LoadTutorialDBEvent)
                                                    , typeof(GameObject)
                                                    ); 
				return;
			}
			else
			{
				SetupTutorialStep();
			}
		}
		// Acts only when the index is at or past the step count.
		EndOfTutorial();
	}
	
	protected virtual bool EndOfTutorial()
	{
		if (mCurrentTutIndex >= _TutSteps.Length)
		{
			if(mTutorialDB != null)
			{
				// Items visible in the last step are hidden, except names containing Close or Bkg,
				// before the UI is disabled and destroyed.
				HideVisibleItemsFor(mTutorialDB, _TutSteps.Length -1);
				mTutorialDB.enabled = false;
				DestroyTutorialDB();
			}
			PodSocialRank.DisableStarChart(false);
			return true;
		}
		return false;
	}
	
	protected void DestroyTutorialDB()
	{
		PodSocialRank.DisableStarChart(false);
		if(mTutorialDB != null)
		{
			Destroy(mTutorialDB.gameObject);
		}
		
		// Clearing the reference makes the next StartTutorial look up or load the UI again.
		mTutorialDB = null;
	}
	
	protected virtual void SetupTutorialStep()
	{
		if (mCurrentTutIndex >= _TutSteps.Length)
		{
			EndOfTutorial();
			return;
		}
		// Saving comes first, so a subclass hook that rewrites the stored index or destroys the UI
		// runs after it.
		Save();
		
		MVInteractiveTutStep step = _TutSteps[mCurrentTutIndex];
		PlayTutorialStepVO(step);
		
		ProcessInterface(step._Interfaces);
		SpecificTutorialActions();
    }
    
    /// <summary>
    /// Delegate for when the Tutorial interface is loaded
    /// </summary>
    private void LoadTutorialDBEvent(string inURL, RsResourceLoadEvent inEvent, float inProgress, object inObject)
    {
		switch (inEvent)
        {
        	case RsResourceLoadEvent.COMPLETE:
        	{
	           	GameObject tempObject = (GameObject)GameObject.Instantiate((GameObject)inObject);
	            if (tempObject != null)
	            {
	            	UiCursorManager.SetDefaultCursor("Arrow");
					tempObject.name = _TutorialDB;
	                mTutorialDB = tempObject.GetComponent<UiInterface>();
	                mTutorialDB.enabled = true;
	                mTutorialDB.SetVisibility(true);
	                mTutorialDB.SetInteractive(true);
	            }
	            if (mLoadingGear != null)
	            {
	            	mLoadingGear.SetActive(false);
	            	UiInterface.SetExclusive(null, null);
	            }
	            // The subclass hook runs before the step is set up, so any index change it makes
	            // decides which step SetupTutorialStep shows.
	            OnTutorialLoadComplete();
	            SetupTutorialStep();
        	}
            break;
            
            case RsResourceLoadEvent.ERROR:
            {
            	if (mLoadingGear != null)
            	{
            		mLoadingGear.SetActive(false);
            		UiInterface.SetExclusive(null, null);
            	}
            	// Nothing retries; the UI stays missing until StartTutorial runs again, for
            	// example from the idle timer.
            	UiCursorManager.SetDefaultCursor("Arrow");
            	Debug.LogWarning(" Error Loading bundle ");
            }
            break;
        }
    }
    
    /// <summary>
    /// Delegate for when the Tutorial interface is loaded
    /// </summary>
    public virtual void OnTutorialLoadComplete()
    { }
	
	protected void HideUiItemsOfInterface(UiInterface inInterface)
	{
		// Hides every item by position, regardless of step data.
		int numItems = inInterface.GetNumItems();
		for (int j = 0; j < numItems; j++)
		{
			UiItem item = inInterface.FindItemAt(j);
			item.SetVisibility(false);
		}
	}
    
    protected virtual void ProcessInterface(MVInteractiveTutInterface[] inInterfaces)
    {
    	if (inInterfaces != null)
		{
			foreach (MVInteractiveTutInterface inter in inInterfaces)
			{
				// Names that do not resolve are skipped together with all their item actions.
				UiInterface curIntr = TutorialManager.ResolveInterface(inter._Interface);
				if (curIntr != null)
				{
					// FLASH and SHOW have no effect at interface level; they apply only to items.
					switch (inter._Action)
					{
						case MVInteractiveTutActions.DISABLE :
							curIntr.SetDisabled(true);
						break;
						case MVInteractiveTutActions.ENABLE :
							curIntr.SetDisabled(false);
						break;
						case MVInteractiveTutActions.INVISIBLE :
							curIntr.SetVisibility(false);
						break;
						case MVInteractiveTutActions.VISIBLE :
							curIntr.SetVisibility(true);
						break;
						case MVInteractiveTutActions.INTERACTIVE :
							curIntr.SetInteractive(true);
						break;
						case MVInteractiveTutActions.NOT_INTERACTIVE :
							curIntr.SetInteractive(false);
						break;
					}
				
					// Process Interface Items
					foreach (MVInteractiveTutItem item in inter._Items)
					{
						UiItem currItem = curIntr.FindItem(item._Button);
						if (currItem != null)
						{
							switch (item._Action)
							{
								case MVInteractiveTutActions.DISABLE:
									currItem.SetDisabled(true);
								break;
								case MVInteractiveTutActions.ENABLE:
									currItem.SetDisabled(false);
								break;
								case MVInteractiveTutActions.INVISIBLE:
									currItem.SetVisibility(false);
								break;
								case MVInteractiveTutActions.VISIBLE:
									currItem.SetVisibility(true);
								break;
								case MVInteractiveTutActions.FLASH:
									TutorialManager.UiStartFlashing(ref currItem);
								break;
								case MVInteractiveTutActions.SHOW:
									TutorialManager.UiStopFlashing(ref currItem);
								break;
								case MVInteractiveTutActions.NOT_INTERACTIVE:
									currItem.SetInteractive(false);
								break;
								case MVInteractiveTutActions.INTERACTIVE:
									currItem.SetInteractive(true);
								break;
							}
						}
					}
				}
			}
		}
    }
    
	public List<UiItem> GetVisibleItem(UiInterface inInterface, int inForTutStep)
	{
		// Returns null past the last step and an empty list when the interface is not listed in
		// that step.
		if (inForTutStep >= _TutSteps.Length)
		{
			return null;
		}
		MVInteractiveTutStep step = _TutSteps[inForTutStep];
		MVInteractiveTutInterface[] interfaces = step._Interfaces;
		MVInteractiveTutInterface currInterface = null;
		// Only the first entry resolving to this interface is used.
		foreach (MVInteractiveTutInterface inter in interfaces)
		{
			UiInterface uiInter = TutorialManager.ResolveInterface(inter._Interface);
			if ( uiInter == inInterface)
			{
				currInterface = inter;
				break;
			}
		}
		
		List<UiItem> items = new List<UiItem>();
		
		if (currInterface != null)
		{
			foreach (MVInteractiveTutItem item in currInterface._Items)
			{
				UiItem currItem = inInterface.FindItem(item._Button);
				if (currItem != null)
				{
					// Any action other than INVISIBLE, including DISABLE or FLASH, counts the item
					// as visible.
					if (item._Action != MVInteractiveTutActions.INVISIBLE)
					{
						items.Add(currItem);
					}
				}
			}
		}
		return items;
	}
	
	public void HideVisibleItemsFor(UiInterface inInterface, int inForTutStep)
	{
		if (inInterface == null)
		{
			return;
		}
		
		List<UiItem> items = GetVisibleItem(inInterface, inForTutStep);
		if (items == null)
		{
			return;
		}
		foreach (UiItem item in items)
		{
			if (!item.GetName().Contains("Close") && !item.GetName().Contains("Bkg"))
			{
				item.SetVisibility(false);
			}
		}
	}
	
	public virtual void SpecificTutorialActions()
	{
	}
	
	public virtual void StartNextTutorial()
    {
        // The index advances even when paused; StartTutorial then returns at once, so the new step
        // waits for PlayTutorial.
        mCurrentTutIndex++;
        StartTutorial();
    }
    
	private void OnSnEvent(SnEvent snEvent)
	{
		// STOP always ends the step, COMPLETE only after a Space skip; end actions are applied and
		// the step advances unless it waits for a user event.
		if (snEvent.mType == SnEventType.STOP
			|| (snEvent.mType == SnEventType.COMPLETE && mSkipTutorial))
		{
			mSkipTutorial = false;
			ProcessInterface(_TutSteps[mCurrentTutIndex]._StepEndInterfaces);
			if (!_TutSteps[mCurrentTutIndex]._WaitForUserEvent)
			{
				StartNextTutorial();
			}
		}
	}
	
	public virtual void Update()
	{
		if (!mIsPairDataReady && mPairData != null)
		{
			mIsPairDataReady = true;
			InitializePairDataValues();
		}
		// Space works only on a running step that does not wait for a user event; it sets the skip
		// flag read by OnSnEvent and stops the voice.
		if (Input.GetKeyDown(KeyCode.Space) && !mIsTutorialPaused && 
			mCurrentTutIndex < _TutSteps.Length && !_TutSteps[mCurrentTutIndex]._WaitForUserEvent)
		{
			mSkipTutorial = true;
			SnChannel.StopPool("VO_Pool");
		}
		
		if (!mIsTutorialPaused && _CanRepeatOnIdle && mCurrentTutIndex < _TutSteps.Length)
		{
			// With the default 30 second interval, the step is set up again, voice included, after
			// 30 seconds without StartTutorial being called.
			mIdleRepeatTimer -= Time.deltaTime;
			if (mIdleRepeatTimer < 0.0f)
			{
				mIdleRepeatTimer = _IdleRepeatInterval;
				StartTutorial();
			}
		}
	}
	
	public virtual void OnUserEventDone(int tutorialStep)
	{
		// Reports for any other step, stale or repeated, are ignored.
		if (mCurrentTutIndex == tutorialStep)
		{
			StartNextTutorial();
		}
	}
	
	public void SetTutorialIndex(string index)
	{
		// Writes only the stored value; mCurrentTutIndex stays as is until pair data is read
		// again, for example by ResetTutorialPairData.
		if (mPairData != null)
		{
			mPairData.SetValueAndSave(_TutIndexKeyName, index);
		}
	}
	
	public void ResetTutorialPairData()
	{
		// Reads both indices at once and keeps Update from reading them again.
		mIsPairDataReady = true;
		InitializePairDataValues();
	}
	
	public static void Reset()
	{
		// Clearing the static state lets the next manager Start request pair data again.
		mPairData = null;
		mIsPairDataRequested = false;
		if (mLoadingGear != null) GameObject.Destroy(mLoadingGear);
		mLoadingGear = null;
	}
	
	public int GetTutorialStepCompletedIdx()
	{
		// Reads the stored index, -1 when the key is absent, not the in-memory one; pair data must
		// be loaded.
		return mPairData.GetIntValue(_TutIndexKeyName, -1);
	}
	
	public bool IsTutorialCompleted()
	{
		// Uses the stored index, unlike IsTutorialComplete, so the two can differ while a step's
		// progress is not saved.
		return GetTutorialStepCompletedIdx() >= _TutSteps.Length;
	}
}
