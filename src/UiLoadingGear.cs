/*
 * Shows a looping wait animation and takes exclusive input over a mask on Start.
 * ClearLoadingScreen stops and hides the animation once.
 */
using UnityEngine;

//----------------------------------------------------------------------
// Ui interface class

public class UiLoadingGear : UiInterface
{
	private UiAnim2D mLoadingGear;

	public override void Start()
	{
		mLoadingGear = (UiAnim2D)FindItem("AniWaitForLoad");
		mLoadingGear.Play(0, -1, 0.05f);
		mLoadingGear.SetVisibility(true);
		SetExclusive(this, GameSettings.pInstance._MaskTexture);
	}

	public void ClearLoadingScreen()
	{
		//Disable the loading screen signals that loading has finished
		if(mLoadingGear != null)
		{
			mLoadingGear.Stop();
			mLoadingGear.SetVisibility(false);
			// Releases exclusivity only if this interface still holds it.
			if(_GlobalExclusiveInt == this)
			{
				SetExclusive(null, null);
			}
			// Cleared so later calls do nothing.
			mLoadingGear = null;
		}
	}
}
