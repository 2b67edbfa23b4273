/*
 * The end-of-game dialog. Showing it stops the cursor from auto-hiding and fills in the score from
 * _UiCycleHUD and the accuracy from the game manager. OK hides it and then either builds the
 * achievement board or ends the game.
 */
using UnityEngine;

public class UiEndGameDB : UiInterface {
	public UiCycleHUD _UiCycleHUD = null;    

    private UiItem mBtnOK;
	private UiItem mTxtScore;
	private UiItem mTxtAccuracy;
	
    public override void Initialize()
    {
        base.Initialize();
        mBtnOK					= FindItem("BtnOK");
		mTxtScore           	= FindItem("TxtScoreNum");
		mTxtAccuracy        	= FindItem("TxtAccuracyPct");
    }
	
	public override void SetVisibility(bool t)
	{
		base.SetVisibility(t);
		if(t)
		{
			UiCursorManager.SetAutoHide (false);
			mTxtScore.SetText(_UiCycleHUD.GetScore().ToString());
			// "f0" rounds to a whole number, so an accuracy of 87.6 shows as "88%".
			mTxtAccuracy.SetText(CycleGameManager.pInstance.pAccuracy.ToString("f0") + "%");
		}
	}
	
	public override void ProcessClicked(UiItem item)
	{
		base.ProcessClicked(item);
		if (item == mBtnOK)
		{
			SetVisibility(false);
			GameSettings gs = GameSettings.pInstance;

			// The board is built only when slide entries exist and no board exists yet. Otherwise
			// the game ends; EndGame is not called on the first branch here.
			if (gs.pAchSlideBoard.Count > 0 && gs.pAchBoard == null)
			{
				gs.InitializeAchBoard();
			}
			else
			{
				CycleGameManager.pInstance.EndGame();
			}
		}
	}

	override public void OnDestroy() 
	{
		base.OnDestroy ();
		_UiCycleHUD = null;
	}
}
