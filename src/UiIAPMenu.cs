using UnityEngine;

//----------------------------------------------------------------------
// UiIAPMenu class is used for the provisioning the In-App Purchase quests

public class UiIAPMenu : UiScrollMenu
{
	private UiIAP mUiIAP;

	public override void Start()
	{
		base.Start();
		// Assumes this menu always sits under a UiIAP interface; any other parent makes this cast
		// throw.
		mUiIAP = (UiIAP) mParentInterface;
	}

	/// <summary>When an item is selected from the store menu</summary>
	public override void ProcessSelected (UiItem item, int idx)
	{
		base.ProcessSelected(item, idx);
		// The clicked item is a child of the scroll row, so the row itself is marked selected
		// before the parent interface reads it.
		SetSelectedItem(item.GetParentItem());
		mUiIAP.SelectItem();

	}

}
