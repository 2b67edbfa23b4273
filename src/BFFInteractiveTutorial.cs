/*
 * Adds index-specific behavior to the step tutorial. Step 3 moves the index to 4 and saves it
 * without setting that step up. Steps 7 and 8 start coroutines that wait on the profile and
 * message-board UI before advancing, and the other listed steps use only the base step data. The
 * switch runs from StartTutorial when the tutorial UI already exists, or from
 * OnTutorialLoadComplete after an asynchronous load. Finishing the last step pushes the index one
 * past the end and saves it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BFFInteractiveTutorial : MVInteractiveTutManager
{
	/// <summary>
	/// Global exclusive interface and its mask texture that were in effect before SetExclusive gave
	/// exclusivity to the tutorial UI.
	/// </summary>
	public UiInterface mGlobalExclusiveInt = null;
	
	public Texture2D mGlobalExclusiveMaskTexture = null;
	
	protected override void InitializePairDataValues()
	{
		base.InitializePairDataValues();
	}
	
	public override void StartTutorial()
	{
		base.StartTutorial();
		// Runs whenever the tutorial UI is already present, even if the base returned early
		// because the tutorial is paused; when the UI still has to load, OnTutorialLoadComplete
		// runs the switch instead.
		if(mTutorialDB != null)
		{
			SetTutStep();
		}
	}
	
	private void SetTutStep()
	{
		switch(pCurrentTutIndex)
		{
		case 0:
			break;
		case 1: // Pod create button intro
		case 2: // PodStore button intro
		case 4: // Pod first visit tutorial
		case 5: // Pod Second visit tutorial
		case 6: // PodStore button transition
		case 9: // MB ADD GIFT and TOOLS
		case 10: // MB POKE
		case 11: // MB MESSAGE
		case 12: // END TUTORIAL
			break;
		case 3: // MB_VISIT intro
			// On the load path this runs before the base SetupTutorialStep, so step 4 is set up at
			// once; on the StartTutorial path step 3 has already been set up by then.
			mCurrentTutIndex ++;
			ForceSave();
		break;
		case 7:
			StartCoroutine(TutStep_FlashMessageButton());
		break;
		case 8:
			StartCoroutine(TutStep_ShowPostUI());
		break;
		}
	}
	
	/// <summary>
	/// Waits for UiProfile to be ready. The step advances once the post UI becomes visible.
	/// </summary>
	public IEnumerator TutStep_FlashMessageButton()
	{
		while(UiProfile.pInstance == null)
		{
			yield return 0;
		}
		UiItem username = UiProfile.pInstance.FindItem("txtName");
		if(username != null)
		{
			username.SetText("GC");
		}
		
		// Freezes input on the profile and the board and switches the board to fake mode, which
		// TutStep_ShowPostUI later waits to see cleared.
		UiProfile.pInstance.SetInteractive(false);
		UiMessageBoard.pInstance.SetInteractive(false);
		UiMessageBoard.pInstance.FakeMessageBoard(true);
		
		while(!UiMessageBoard.pInstance.pPostUI.IsVisible())
		{
			yield return 0;
		}
		StartNextTutorial();
		yield return 0;
	}
	
	public IEnumerator TutStep_ShowPostUI()
	{
		while(UiMessageBoard.pInstance.pFakeMessageBoard)
		{
			yield return 0;
		}
		
		StartNextTutorial();
	}
	
	public override void StartNextTutorial()
	{
		base.StartNextTutorial();
		
		// Example with 13 steps: advancing from 12 makes the base index 13, which is not below the
		// length, so it becomes 14 and is saved, marking the tutorial done in pair data.
		if (pCurrentTutIndex >= _TutSteps.Length)
		{
			mCurrentTutIndex ++;
			ForceSave();	
		}
	}
	
	protected override void SetupTutorialStep()
	{
		base.SetupTutorialStep();
		
		switch(mCurrentTutIndex)
		{
		case 0: // Tutorial Start
			// Stores 1 as the saved index while the in-memory index goes back to 0, so a later
			// session resumes past the start step; without pair data ForceSave does nothing and
			// the index stays 0.
			ForceSave(pCurrentTutIndex + 1);
			mCurrentTutIndex = 0;
			break;
		}
	}
	
	public void SetStartIndex(int inIdx)
	{
		// Any larger value is stored as exactly the step count, which the base treats as finished.
		if (inIdx < _TutSteps.Length)
		{
			mCurrentTutIndex = inIdx;
		}
		else
		{
			mCurrentTutIndex = _TutSteps.Length;
		}
	}
	
	protected void SetExclusive()
	{
		// Skips the snapshot when the tutorial UI is already exclusive, so repeated calls keep the
		// earlier owner instead of recording the tutorial UI itself.
		if(UiInterface._GlobalExclusiveInt != mTutorialDB)
		{
			mGlobalExclusiveInt = UiInterface._GlobalExclusiveInt;
			mGlobalExclusiveMaskTexture = UiInterface._GlobalExclusiveMaskTexture;
		}
		
		UiInterface.SetExclusive(mTutorialDB, new Color(1.0f,1.0f,1.0f,0.5f));
		mTutorialDB.SetVisibility(true);
		mTutorialDB.enabled = true;
	
	}
	
	public override void OnTutorialLoadComplete()
	{
		SetTutStep();
	}
	
	public void OnUiStarChartClose()
	{
		// Advances one step and saves it, but does not start the new step.
		mTutorialDB.enabled = true;
		mCurrentTutIndex++;
		ForceSave();
	}
	
	public void OnUiStarChartShow()
	{
	}
	
	public bool IsFleeTutorialCompleted()
	{
		return pCurrentTutIndex > 5;
	}
}
