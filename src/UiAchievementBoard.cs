/*
 * Lists the achievements queued on GameSettings' slide board in a scroll menu and holds exclusive
 * input until OK is pressed. Closing releases exclusivity, ends the cycle game if it is in its
 * game-over state, and destroys the board through GameSettings.
 */
using UnityEngine;

public class UiAchievementBoard : UiInterface 
{
	
	private UiAchievementBoardMenu mMenu;
	
	public override void Initialize()
	{
		base.Initialize();
		mMenu = GetComponent<UiAchievementBoardMenu>();
		for(int i=0;i<GameSettings.pInstance.pAchSlideBoard.Count;i++)
		{
			UiItem newUiItem = DuplicateItem("TemplateName");
			newUiItem.SetVisibility(true);
			// Each slide-board entry is a GameObject whose UiPopUpAchieveMents component supplies
			// the text ID and text given to the string table.
			UiPopUpAchieveMents achievementPopUp = GameSettings.pInstance.pAchSlideBoard[i].GetComponent<UiPopUpAchieveMents>();
			newUiItem.FindChildItem("TxtAchieveMent").SetText(StringTable.GetStringData(achievementPopUp.mAchTexId,achievementPopUp.mAchTex));
			mMenu.AddItem(newUiItem);
		}
		UiInterface.SetExclusive(this);
	}
	
	public override void Update()
	{
		
		base.Update();
	
	}
	
	public override void ProcessClicked(UiItem inItem)
	{
		base.ProcessClicked(inItem);
		
		string itemName = inItem.GetName();
		if (itemName == "OkBtn")
		{
			CloseAchieveMentSlideBoard();
		}
	}
	
	void CloseAchieveMentSlideBoard()
	{
		// Releases exclusivity only if this board still holds it, leaving another interface's
		// exclusive state alone.
		if (UiInterface._GlobalExclusiveInt == this)
                UiInterface.SetExclusive();
			
			
		if(CycleGameManager.pInstance.CurrentState == CycleGameState.GAME_OVER)
		{
			CycleGameManager.pInstance.EndGame();
		}
		
		GameSettings.pInstance.DestroyAchBoard();
	
	}
	
}
