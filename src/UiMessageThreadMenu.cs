/*
 * Takes each message row's avatar photo once, the first time the scroll menu loads that row, using
 * pLoaded in the row's MessageUserData.
 */
using UnityEngine;

public class UiMessageThreadMenu : UiScrollMenu
{
    public override void LoadItem(UiItem item)
    {
        // The exact type comparison ignores subclasses of MessageUserData.
        if (item.GetUserData().GetType() == typeof(MessageUserData))
        {
            MessageUserData md = (MessageUserData)item.GetUserData();
            if (!md.pLoaded)
            {
                md.pLoaded = true;
                UiAvatarItem avItem = (UiAvatarItem)item.FindChildItem("AvatarItem");
                if( avItem != null )
                    avItem.TakePhoto();
            }
        }
    }
}
