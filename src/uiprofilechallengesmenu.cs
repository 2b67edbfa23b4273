/*
 * Menu for the profile challenges interface. Each item loads only while its challenge timer still
 * holds, and otherwise the item is removed.
 */
using UnityEngine;

public class UiProfileChallengesMenu : UiMenu
{
	public override void ProcessSelected(UiItem item, int idx)
	{
		base.ProcessSelected(item, idx);
		((UiProfileChallenges)mParentInterface).OnChallengeSelected(idx);
	}

	public override void LoadItem(UiItem item)
	{
		base.LoadItem(item);
		UiProfileChallengesData uData = (UiProfileChallengesData)item.GetUserData();
		if(uData != null && uData.UpdateChallengeTimer())
		{
			uData.Load();
		}
		else
		{
			// A selected item is cleared from the selection through the parent before it is
			// removed.
			if (item == GetSelectedItem())
			{
				((UiProfileChallenges)mParentInterface).OnChallengeSelected(-1);
			}
			RemoveItem(item);
		}
	}
}
