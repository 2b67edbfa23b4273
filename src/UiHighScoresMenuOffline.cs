/*
 * Fills the offline high-score menu with exactly ten rows copied from a template item, using the
 * locally stored score list.
 */
using UnityEngine;

public class UiHighScoresMenuOffline : UiMenu 
{
	public override void Start()
	{
		base.Start ();
	}
	
	public void SetScores()
	{
		ClearItems();
		
		HighScoreList lTable = HighScoreList.GetHighScores();
		
		int lNumScores = lTable.HighScoreData.Length;
		
		// Ten rows are always built. A row whose index is beyond the stored list, or whose score
		// is not above zero, is added with blank text so the table keeps its size.
		for(int i = 0; i < 10; i++)
		{
			UiItem highScoreItem = mParentInterface.DuplicateItem("TxtPlayerRank");
			if (highScoreItem != null)
			{
				UiItem nameItem = highScoreItem.FindChildItem("TxtPlayerName");
				UiItem scoreItem = highScoreItem.FindChildItem("TxtPlayerScore");
				UiItem dateItem = highScoreItem.FindChildItem("TxtPlayerDate");
				
				if (i < lNumScores && lTable.HighScoreData[i].HighScore > 0)
				{
					int lRankPosition = i+1;
					
					// Ranks 1 to 9 get a leading space to line up with the two-digit 10, so 3
					// becomes " 3".
					string rank = (lRankPosition == 10) ? lRankPosition.ToString() : " "+lRankPosition; 
					highScoreItem.SetText(rank);

					nameItem.SetText(CycleGameManager.pInstance._GuestPlayerName.GetLocalizedString());
					scoreItem.SetText(lTable.HighScoreData[i].HighScore.ToString());
					dateItem.SetText(lTable.HighScoreData[i].Date);
				}
				else
				{
					highScoreItem.SetText(string.Empty);
					nameItem.SetText(string.Empty);
					scoreItem.SetText(string.Empty);
					dateItem.SetText(string.Empty);
				}
				
				highScoreItem.SetVisibility(true);
				
				AddItem(highScoreItem);
			}
		}	
	}
}
