/*
 * Item data for one entry in a selection menu. It turns an ItemData into the icon, rollover
 * dialog, prefab and texture names that the base bundle loader downloads. Once everything has
 * arrived, OnAllDownloaded sizes the item and adds a quantity label, a lock icon and an item-ID
 * tooltip where these apply. It then reports back to the menu through OnItemLoaded.
 */
using UnityEngine;
using CyclingMadness;

public class UiSelectItemData : CoBundleItemData
{
    public int                  _Quantity;
    public UiSelectMenu         _Menu;
    public int                  _WH;
    public bool                 _Locked;

    public ItemData             mItem;

    public string               _PrefResName = string.Empty;
    public string               _TextResName = string.Empty;
    public int                  _ItemID = -1;

    /// <summary>
    /// Leaves every field at its default, so _ItemID stays -1 and _Menu is null.
    /// </summary>
    public UiSelectItemData()
    {
    }

    public UiSelectItemData( UiSelectMenu menu, ItemData item, int wh, int quantity )
    {
        mItem = item;

        string dialogRes = string.Empty;
        if ( item.Rollover != null )
        {
            // The rollover path is the bundle and dialog name joined by a slash; it stays empty
            // when the item has no rollover.
            dialogRes = item.Rollover.Bundle + "/" + item.Rollover.DialogName;
        }

        string textRes = string.Empty;
        if ( item.Texture != null && item.Texture.Length > 0 )
        {
            // Only the first texture entry is used.
            textRes = item.Texture[0].TextureName;
        }

        _Menu = menu;
        _ItemTextureData.Init( item.IconName );
        _ItemRVOData.Init( dialogRes );
        _PrefResName = item.AssetName;
        _TextResName = textRes;
        _ItemID = item.ItemID;
        _Quantity = quantity;
        _WH = wh;
        // Locked only for non-members; an item flagged as locked shows as unlocked to subscribers.
        _Locked = item.Locked && SubscriptionInfo.pIsMember == false;
    }

    public override void OnAllDownloaded()
    {
        base.OnAllDownloaded();

        // Zero or less keeps the downloaded size. Otherwise the item becomes a square of _WH by
        // _WH pixels.
        if (_WH > 0)
        {
            GetItem().SetScaleInPixels(_WH, _WH);
        }

        // A quantity of 1 gets no label, and the label also needs the menu's quantity skin.
        if (_Quantity > 1 && _Menu._QuanSkin != null)
        {
            UiText quan = new UiText(_Menu._QuanSkin, _Quantity.ToString(), 10, -38, new Rect(0, 0, 40, 30), 3 );

            GetItem().AddChildItem(quan);

            quan.SetInteractive(false);
        }

        if (_Locked)
        {
            UiItem lockIcon = new UiItem(_Menu._LockedIcon, _Menu._LockIconOffX, _Menu._LockIconOffY);
            lockIcon.SetInteractive(false);
            lockIcon.SetCenterReg(true);

            lockIcon.SetScaleInPixels(20, 20);

            GetItem().AddChildItem( lockIcon );
        }

        if (UiSelectMenu._ShowItemID)
        {
            GetItem().SetToolTip(_ItemID.ToString(),  _Menu._ToolTipSkin, 80, 0);
        }
        // Called last, so the menu gets the finished item with all its children added.
        _Menu.OnItemLoaded(this);
    }
}
