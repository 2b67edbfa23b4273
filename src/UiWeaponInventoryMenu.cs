/*
 * Weapon selection menu that unlocks entries already held in the offline inventory. When one is
 * picked, it unlocks that weapon on the CycleController found on _CycleControllerObj. Awake
 * registers the instance as pInstance.
 */
using UnityEngine;

public class UiWeaponInventoryMenu : UiSelectMenu
{
    static UiWeaponInventoryMenu mInstance = null;

    public  GameObject     _CycleControllerObj;

    public static UiWeaponInventoryMenu pInstance
    {
        get { return mInstance; }
    }
    
    public int _CategoryID;

    public override void Awake()
    {
        base.Awake();
        // The instance that runs Awake latest replaces any earlier one.
        mInstance = this;
    }

    public override void Initialize(UiInterface parentInt)
    {
        // Set before base.Initialize, so the base setup runs with this category already in place.
        mCategoryID = _CategoryID;
        base.Initialize(parentInt);

        for (int i = 0; i < mItems.Count; ++i)
        {
            UiSelectItemData data = (UiSelectItemData)mItems[i].GetUserData();
            int itemIndex = CommonInventoryDataOffline.pInstance.FindItemIndex(data._ItemID, mCategoryID);
            // An index above -1 means the item is in the inventory for this category, so the entry
            // is unlocked.
            if (itemIndex > -1)
            {
                data._Locked = false;
            }
        }
    }

    public override void Update()
    {
        base.Update();
    }

    public override void SelectItem(UiItem item)
    {
        base.SelectItem(item);
        if (item != null)
        {
            // Reads the data from mSelectedItem after the base call, not from the item passed in.
            UiSelectItemData weaponItemData = (UiSelectItemData)mSelectedItem.GetUserData();
            CycleController cycleController = _CycleControllerObj.GetComponent<CycleController>();
            if (cycleController != null)
            {
                cycleController.UnlockWeapon(weaponItemData._ItemID, true);
            }
        }
    }
}        
