/// <summary>
/// At step 1, stores 2 as the saved tutorial index when pair data exists, then destroys the
/// tutorial UI.
/// </summary>
public class PodStoreInteractiveTutorial : MVInteractiveTutManager
{
	protected override void InitializePairDataValues()
	{
		base.InitializePairDataValues();
	}
	
	public override void SpecificTutorialActions()
	{
		switch(mCurrentTutIndex)
		{
		case 1:
			if(mPairData != null)
			{
				mPairData.SetValueAndSave(_TutIndexKeyName, "2");
			}
			DestroyTutorialDB();
		break;
		}
	}
} 
