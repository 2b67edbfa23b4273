using UnityEngine;

/// <summary>
/// The scrolling list of games on the more-games screen: selecting a game's icon hands the icon to
/// the screen (UiMoreGamesScreen.SelectedMoreGamesApp), which opens its store page.
/// </summary>
public class UIMoreGamesScroll : UiScrollMenu
{
	public override void ProcessSelected(UiItem item, int idx)
	{
		base.ProcessSelected(item, idx);
		UiMoreGamesScreen screen = mParentInterface as UiMoreGamesScreen;
		if (screen != null)
		{
			screen.SelectedMoreGamesApp(FindItemAt(idx));
		}
	}
}
