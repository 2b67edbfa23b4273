/*
 * Help overlay that takes exclusive input while shown and closes on any click. When it hides, it
 * releases exclusivity and shows the HUD's pause dialog.
 */
using UnityEngine;

public class UiHelp : UiInterface 
{
	public UiCycleHUD _UiCycleHUD;
	
	public override void ProcessClicked(UiItem item)
	{
		Debug.Log ("Help clicked "+ item.GetName());
		base.ProcessClicked(item);
		
		SetVisibility(false);
	}
	
	public override void SetVisibility(bool t)
	{
		// Repeated calls with the current state do nothing, so exclusivity and the pause dialog
		// change only on a real transition.
		if (IsVisible() != t)
		{	
			base.SetVisibility(t);
			if (t)
				UiInterface.SetExclusive(this);
			else
			{
				UiInterface.SetExclusive(null);
				_UiCycleHUD._UiPauseDB.SetVisibility(true);
			}
		}
	}
	public override void OnDestroy()
	{
		base.OnDestroy ();
		_UiCycleHUD = null;
	}
}
