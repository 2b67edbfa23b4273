/// <summary>
/// At step 2, stores 4 as the saved tutorial index when pair data exists, then destroys the
/// tutorial UI.
/// </summary>
public class MessageBoardInteractiveTutorial : MVInteractiveTutManager
{
	protected override void InitializePairDataValues()
	{
		base.InitializePairDataValues();
	}
	
	public override void SpecificTutorialActions()
	{
		switch(mCurrentTutIndex)
		{
		case 2:
			if(mPairData != null)
			{
				mPairData.SetValueAndSave(_TutIndexKeyName, "4");
			}
			DestroyTutorialDB();
		break;
		}
	}
} 
