/// <summary>
/// At step 4, stores 5 as the saved tutorial index, saves the pair record for _PairID and destroys
/// the tutorial UI.
/// </summary>
public class BuddyInteractiveTutorial : MVInteractiveTutManager
{
	protected override void InitializePairDataValues()
	{
		base.InitializePairDataValues();
	}
	
	public override void SpecificTutorialActions()
	{
		switch(mCurrentTutIndex)
		{
		case 4:
			if(mPairData != null)
			{
				mPairData.SetValueAndSave(_TutIndexKeyName, "5");
			}
			PairData.Save(_PairID, null);
			DestroyTutorialDB();
		break;
		}
	}
} 
