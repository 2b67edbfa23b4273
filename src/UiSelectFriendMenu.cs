/*
 * Scroll menu that, after the base loading, lets each friend item's data load itself.
 */
using UnityEngine;

public class UiSelectFriendMenu : UiScrollMenu
{
    public override void LoadItem(UiItem item)
    {
        base.LoadItem(item);
        UiSelectFriendItemData data = (UiSelectFriendItemData)item.GetUserData();
        if (data != null)
        {
            data.Load();
        }
    }
}
