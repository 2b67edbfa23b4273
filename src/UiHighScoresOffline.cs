/*
 * Offline high-score dialog that remembers which object opened it. When shown, it fills the score
 * table and takes exclusive input behind a mask. OK or CloseBtn hide it and send OnHighScoresDone
 * to that opener.
 */
using UnityEngine;

public class UiHighScoresOffline : UiInterface 
{	
    private UiItem mBtnOK;
	private GameObject mCaller;
	
	public override void Initialize ()
	{
		base.Initialize ();
        mBtnOK = FindItem("BtnOK");
	}

	public void SetVisibility(GameObject inCaller , bool t)
	{
		// The caller is stored on every call, including hide calls, and the close path later
		// messages it.
		mCaller = inCaller;
		base.SetVisibility(t);
		if (t)
		{
			base.gameObject.GetComponent<UiHighScoresMenuOffline>().SetScores();
			UiInterface.SetExclusive(this,GameSettings.pInstance._MaskTexture);
		}
		else
			UiInterface.SetExclusive(null);
	}
		
	public override void ProcessClicked(UiItem item)
	{
		base.ProcessClicked(item);
		
		if (item == mBtnOK || item.GetName() == "CloseBtn")
		{
			UiInterface.SetExclusive(null);
			UiInterface.MarkInputProcessed();
			SetVisibility(false);
			// This needs mCaller to have been set by an earlier SetVisibility call.
			mCaller.SendMessage("OnHighScoresDone");
		}
	}
	public void CloseDialogOnOkPressed()
	{
		UiInterface.SetExclusive(null);
		ProcessClicked(mBtnOK);
	}
}
