/*
 * An exit confirmation dialog. The static _IsExitDBOpen follows its visibility. No restores the
 * title screen and releases exclusivity, and Yes quits the application.
 */
using UnityEngine;

public class UiExitGameDB : UiInterface
{
	[System.NonSerialized]
	public static bool _IsExitDBOpen = false;
	private UiTitle _UiTitle = null;

	public override void Initialize ()
	{
		base.Initialize ();
	}
	
	public override void Start ()
	{
		base.Start();
		// Resolved in Start, so a No click before Start would hit a null reference.
		_UiTitle = ObjRefManager.pInstance._UiTitle;
	}
	
	public override void ProcessClicked (UiItem item)
	{
		base.ProcessClicked (item);
		
		if (item.GetName () == "BtnNo") {
			_UiTitle.SetInteractive (true);
			SetVisibility (false);
			_UiTitle.ShowButtons (true);
			UiInterface.SetExclusive (null, null);
		}
		else if (item.GetName () == "BtnYes")
		{
			// Application.Quit has no effect in the editor.
			Application.Quit();
		}
		// Runs for every click, including clicks on items other than Yes and No.
		MarkInputProcessed ();
	}
	
	public override void SetVisibility (bool t)
	{
		base.SetVisibility (t);
		_IsExitDBOpen = t;
	}
}
