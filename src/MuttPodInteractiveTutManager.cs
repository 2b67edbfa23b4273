/*
 * Starts at index 1 instead of 0 and can be cut short by ForceUnload or MarkEndOfSection. When the
 * index equals the step count exactly, it records the online tutorial as finished with 9, then
 * moves one past the end and saves. IsTutorialComplete adds the section flag and the online status
 * to the base check.
 */
using UnityEngine;

public class MuttPodInteractiveTutManager : MVInteractiveTutManager
{
	bool mEndOfSection;
	
	public override void Start()
	{
		base.Start();
	}
	
	public void MarkEndOfSection(bool inEnd)
	{
		mEndOfSection = inEnd;
	}
	
	public bool IsEndOfTutSection()
	{
		return mEndOfSection;
	}
	
	public override void PlayTutorial()
	{
		base.PlayTutorial();
	}
	
	public override void Update()
	{
		base.Update();
	}

	protected override void InitializePairDataValues()
	{
		base.InitializePairDataValues();
	}
	
	public override void StartTutorial()
	{
		if(mCurrentTutIndex == 0)
		{
			mCurrentTutIndex++;
		}
				
		base.StartTutorial();
		// The second check through SetTutorialStep sees the same index, so the finish is recorded
		// at most once per call.
		CheckEndOfTutorial();
		
		if(mTutorialDB == null)
		{
			return;
		}
		
		SetTutorialStep();
	}
	
	public override void StartNextTutorial()
	{
		base.StartNextTutorial();
	}
	
	public void ForceUnload()
	{
		// Disabling this component stops Update, so idle replays and Space skips no longer happen.
		enabled = false;
		if(mTutorialDB != null)
		{
			mTutorialDB.enabled = false;
		}
		MarkEndOfSection(true);
	}
	
	private void SetTutorialStep()
	{
		CheckEndOfTutorial();
	}
	
	private void CheckEndOfTutorial()
	{
		// Mark Multiplayer Tutorial completion status as "9"
		if (pCurrentTutIndex == _TutSteps.Length)
		{
			MarkOnlineTutorialFinish(9);
			
			// Increment mCurrentTutIndex to bypass this routine.
			mCurrentTutIndex ++;
			ForceSave();
		}
	}
	
	public override void OnTutorialLoadComplete()
	{
		SetTutorialStep();
	}
	
	public void SetStartIndex(int inIdx)
	{
		if (inIdx < _TutSteps.Length)
		{
			mCurrentTutIndex = inIdx;
		}
		else
		{
			mCurrentTutIndex = _TutSteps.Length;
		}
	}
	
	public override bool IsTutorialComplete()
	{
		return (mEndOfSection || base.IsTutorialComplete() || IsOnlineTutorialComplete());
	}
	
	public override void SpecificTutorialActions()
	{
	}
	
	public override void OnUserEventDone(int tutorialStep)
	{
		base.OnUserEventDone(tutorialStep);
	}
	
	/// <summary>
	/// Hides the base static Reset, so calling it through this class name leaves the shared pair
	/// data in place.
	/// </summary>
	public static void Reset()
	{
	}
}
