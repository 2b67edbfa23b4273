/*
 * Yes/no confirmation dialog: No hides it, and Yes makes the linked pause dialog run its quit
 * handling and then hides it. Every click is marked as processed.
 */
using UnityEngine;

//----------------------------------------------------------------------
// UiInGameDB interface is used for the in game db 
public class UiInGameDB : UiInterface
{
	public UiPauseDB _PauseDB;

	public override void Initialize()
	{
		base.Initialize();
	}
	
	public override void ProcessClicked(UiItem item)
	{	
		base.ProcessClicked(item);
		
		if(item.GetName() == "BtnNo")
		{
			SetVisibility(false);
		}
		else if(item.GetName() == "BtnYes")
		{
			// Goes through the pause dialog's Quit button handling, so the same level teardown
			// runs.
			_PauseDB.QuitToMainMenu();
			SetVisibility(false);
		}
		MarkInputProcessed();
	}
	
	public void CloseDB()
	{
		SetVisibility(false);
	}

	public override void OnDestroy()
	{
		base.OnDestroy();
		_PauseDB = null;
	}
}
