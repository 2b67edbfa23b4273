/*
 * A scroll menu of vehicle toggle buttons that acts as a single-choice list. When an item is
 * picked, the previous toggle pops up if it is down, the item's parent becomes the selected item,
 * and the UiCycleInventory parent, resolved in Start, is told through SelectedRiderItem.
 */
using UnityEngine;

public class UiCycleVehicleInventoryMenu : UiScrollMenu {
	
	UiCycleInventory mUiInventory;
	UiToggleButton mPrevSelected = null;
	
	public override void Start ()
	{
		base.Start ();
		mUiInventory = (UiCycleInventory) mParentInterface;
	}
	
	public override void ProcessSelected( UiItem item, int idx )
	{
		base.ProcessSelected (item, idx);
		// make buttons selectable only
		if (mPrevSelected != null && mPrevSelected != (UiToggleButton)item) {
			if(!mPrevSelected.IsUp())
			{
				mPrevSelected.SetStateUp(true);
			}
		}
		mPrevSelected = (UiToggleButton)item;
	
		SetSelectedItem(item.GetParentItem());
		mUiInventory.SelectedRiderItem();
	}
}
