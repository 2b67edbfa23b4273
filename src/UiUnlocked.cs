/*
 * Shows the unlock screen: a newly unlocked weapon, a new fire-shot type, three purchasable theme
 * slots, and a register prompt for players without a user ID. Show fills in everything at once
 * except the weapon icon, which OnItemLoaded applies after its bundle loads. Both Show and
 * OnItemLoaded end by calling DisplayOfflineUserMessage, so the offline layout overrides anything
 * they have just made visible. Clicking a theme slot opens the store with this UI disabled, and
 * OnIAPClosed re-enables it and refreshes which themes are owned.
 */
using UnityEngine;
using System.Collections.Generic;

public class UiUnlocked : UiBaseAchievements
{
    public float _VisibleTime;
    public AudioClip _Sound = null;

    UiItem mImgUnlockedWeapon = null;
    UiItem mTxtUnlockedWeapon = null;
    UiItem mTxtDescripUnlockedWeapon = null;
    UiItem mImgUnlockedAmmo = null;
    UiItem mTxtUnlockedAmmo = null;
    UiItem mTxtDescripUnlockedAmmo = null;
    UiItem mOkBtn = null;
    UiItem mRegisterMsg = null;
    UiItem mWellDoneMsg = null;
    UiItem mTitleUnlocked = null;

    /// <summary>
    /// Slot i shows the theme returned by GetThemeData(i + 1). Initialize adds exactly three slots,
    /// in the order BtnUnlockable1 to BtnUnlockable3.
    /// </summary>
    List<UiItem> mUnlockableItems = new List<UiItem>();

    public override void Initialize()
    {
        base.Initialize();
        mImgUnlockedWeapon = FindItem("ImgUnlockedWeapon");
        mTxtUnlockedWeapon = FindItem("TxtUnlockedWeapon");
        mTxtDescripUnlockedWeapon = FindItem("TxtDescripUnlockedWeapon");
        mImgUnlockedAmmo = FindItem("ImgUnlockedFireShots");
        mTxtUnlockedAmmo = FindItem("TxtUnlockedFireShots");
        mTxtDescripUnlockedAmmo = FindItem("TxtDescripUnlockedFireShots");
        mOkBtn = FindItem("BtnOK");

        mUnlockableItems.Add(FindItem("BtnUnlockable1"));
        mUnlockableItems.Add(FindItem("BtnUnlockable2"));
        mUnlockableItems.Add(FindItem("BtnUnlockable3"));

        mRegisterMsg = FindItem("TxtRegisterMsg");
        mWellDoneMsg = FindItem("TxtWellDoneMsg");
        mTitleUnlocked = FindItem("BkgGeneric").FindChildItem("TxtUnlockedTitle");
    }

    public void Show(int inItemIdUnlocked, bool isWeaponAlreadyUnlocked, bool isAllFireShotsAlreadyUnlocked)
    {
        SetVisibility(true);
        // All three slots are rebuilt from the current theme data each time Show runs.
        for (int i = 0; i < mUnlockableItems.Count; ++i)
        {
            AddUnlockableItem(i);
        }

        if (_Sound != null)
        {
            // Plays the unlock sound on the SFX_Pool channel, if one is assigned.
            SnChannel.Play(_Sound, "SFX_Pool", true);
        }

        //if new Weapon, set weapon data
        if (!isWeaponAlreadyUnlocked)
        {
            // The weapon is looked up in the cycle game's store by the item id passed in.
            StoreData store = ItemsInStoreData.FindStore(CycleGameManager.STORE_ID);
            ItemData idata = store.FindItem(inItemIdUnlocked);

            if (idata != null)
            {
                // Gets the loading item for this weapon and loads its bundle if it is not loaded
                // yet. The icon itself is applied later, in OnItemLoaded.
                UiItem ui = CoBundleLoader.GetLoadingItemStatic(new UiLevelUpItemData(this, idata));
                if (ui != null)
                {
                    CoBundleItemData bundleItem = (CoBundleItemData)ui.GetUserData();
                    if (bundleItem == null)
                    {
                        UtDebug.LogError("Item " + ui.GetName() + " missing user data");
                    }
                    else if (bundleItem.IsNotLoaded())
                    {
                        bundleItem.LoadResource();
                    }
                    // The loader's own item is hidden and made non-interactive. The weapon is
                    // shown through the dedicated image and text items instead.
                    ui.SetVisibility(false);
                    ui.SetInteractive(false);
                    mTxtUnlockedWeapon.SetText(idata.ItemName);
                    mTxtDescripUnlockedWeapon.SetText(idata.Description);
                }
            }
        }
        else
        {
            // When the weapon is already owned, the whole weapon block is hidden.
            mImgUnlockedWeapon.SetVisibility(false);
            mTxtUnlockedWeapon.SetVisibility(false);
            mTxtDescripUnlockedWeapon.SetVisibility(false);
        }

        //if new Ammo, set ammo data
        if (!isAllFireShotsAlreadyUnlocked)
        {
            // The ammo details come from the controller's current weapon mode, not from
            // inItemIdUnlocked.
            CycleWeaponModeUnlockData cwmData = CycleGameManager.pInstance._CycleController.GetCurWeaponModeData();
            SetAmmoData(true, cwmData._IconTexture, cwmData._ShotName, cwmData._ShotNameID, cwmData._ShotDescription, cwmData._ShotDescriptionID);
        }
        else
        {
            // Passing false hides all three ammo items, and the null icon leaves their texture
            // unchanged.
            SetAmmoData(false, null, string.Empty, 0, string.Empty, 0);
        }

        // Both flags true means nothing is new, so the well-done message replaces the unlocked
        // title. Any other combination shows the title instead.
        if (isWeaponAlreadyUnlocked && isAllFireShotsAlreadyUnlocked)
        {
            mWellDoneMsg.SetVisibility(true);
            mTitleUnlocked.SetVisibility(false);
        }
        else
        {
            mWellDoneMsg.SetVisibility(false);
            mTitleUnlocked.SetVisibility(true);
        }

        // A user with a UserID never sees the register prompt. Without one, the prompt shows only
        // if the monetization data supplies a message.
        if (UserInfo.pInstance != null && UserInfo.pInstance.UserID != null)
        {
            mRegisterMsg.SetVisibility(false);
        }
        else
        {
            RegisterMsg registerMsg = MonetizationData.GetMonetizationRegisterMessage();
            if (registerMsg != null)
            {
                mRegisterMsg.SetText(registerMsg.message);
                mRegisterMsg.SetVisibility(true);
            }
            else
            {
                mRegisterMsg.SetVisibility(false);
            }
        }

        //re-position ammo ui if no new weapon is unlocked
        if (isWeaponAlreadyUnlocked)
        {
            // When only the fire shots are new, the ammo block is moved onto the weapon block's
            // anchor offsets, taking the place of the hidden weapon items. If both are owned,
            // nothing moves, since the ammo block is hidden too.
            if (!isAllFireShotsAlreadyUnlocked)
            {
                MoveAmmoUIToPos(
                        mImgUnlockedWeapon.GetAnchorOffset(),
                        mTxtUnlockedWeapon.GetAnchorOffset(),
                        mTxtDescripUnlockedWeapon.GetAnchorOffset());
            }
        }
        else
        {
            // A new weapon takes the weapon slot: the ammo UI goes back to its own place.
            MoveAmmoUIToPos(mImgUnlockedAmmo.GetAnchorOffset(), mTxtUnlockedAmmo.GetAnchorOffset(), mTxtDescripUnlockedAmmo.GetAnchorOffset());
        }

        // Runs last so that the offline state overrides the visibility set above.
        DisplayOfflineUserMessage();
    }

    void DisplayOfflineUserMessage()
    {
        // Being online needs both a web connection and a logged-in UserID. If either is missing,
        // the screen counts as offline.
        bool isOnline = UtUtilities.IsConnectedToWWW() && UserInfo.pInstance != null && UserInfo.pInstance.UserID != null;
        // When offline, the register prompt is disabled rather than hidden.
        mRegisterMsg.SetDisabled(!isOnline);

        // The title and the offline message are looked up by name on every call and skipped if
        // absent. When both exist, one is shown and the other hidden.
        UiItem title = FindItem("TxtUnlockedTitle");
        if (title != null)
        {
            title.SetVisibility(isOnline);
        }

        UiItem offlineMsg = FindItem("OfflineMessage");
        if (offlineMsg != null)
        {
            offlineMsg.SetVisibility(!isOnline);
        }

        // Offline hides both icons and the well-done message. The text items stay as Show left
        // them.
        if (!isOnline)
        {
            if (mImgUnlockedAmmo != null)
            {
                mImgUnlockedAmmo.SetVisibility(false);
            }
            if (mImgUnlockedWeapon != null)
            {
                mImgUnlockedWeapon.SetVisibility(false);
            }
            if (mWellDoneMsg != null)
            {
                mWellDoneMsg.SetVisibility(false);
            }
        }
    }

    /// <summary>
    /// Only x and y are applied, so the z of each Vector3 is ignored. Any item that is missing is
    /// skipped.
    /// </summary>
    void MoveAmmoUIToPos(Vector3 inNewImgPos, Vector3 inNewTextPos, Vector3 inNewTextDescripPos)
    {
        if (mImgUnlockedAmmo != null)
        {
            mImgUnlockedAmmo.SetPosition(inNewImgPos.x, inNewImgPos.y);
        }

        if (mTxtUnlockedAmmo != null)
        {
            mTxtUnlockedAmmo.SetPosition(inNewTextPos.x, inNewTextPos.y);
        }

        if (mTxtDescripUnlockedAmmo != null)
        {
            mTxtDescripUnlockedAmmo.SetPosition(inNewTextDescripPos.x, inNewTextDescripPos.y);
        }
    }

    /// <summary>
    /// Each of the three ammo items is optional. Each one present gets its content and the same
    /// isVisible value.
    /// </summary>
    void SetAmmoData(bool isVisible, Texture2D iconText, string shotName, int shotNameId, string shotDescp, int shotDescpId)
    {
        if (mImgUnlockedAmmo != null)
        {
            // A null texture leaves whatever texture the image already had.
            if (iconText != null)
                mImgUnlockedAmmo.SetTexture(iconText);
            mImgUnlockedAmmo.SetVisibility(isVisible);
        }

        if (mTxtUnlockedAmmo != null)
        {
            // Looks up the localized shot name and description by id, falling back to the given
            // text.
            mTxtUnlockedAmmo.SetText(StringTable.GetStringData(shotNameId, shotName));
            mTxtUnlockedAmmo.SetVisibility(isVisible);
        }

        if (mTxtDescripUnlockedAmmo != null)
        {
            mTxtDescripUnlockedAmmo.SetText(
                StringTable.GetStringData(shotDescpId, shotDescp));
            mTxtDescripUnlockedAmmo.SetVisibility(isVisible);
        }
    }

    /// <summary>
    /// Shows the weapon image and both weapon texts together. It then reapplies the offline rules,
    /// which making the image visible here would otherwise undo.
    /// </summary>
    public override void OnItemLoaded(UiLevelUpItemData idata)
    {
        if (mImgUnlockedWeapon != null)
        {
            mImgUnlockedWeapon.SetTexture(idata._IconTexture);
            mImgUnlockedWeapon.SetVisibility(true);
            mTxtUnlockedWeapon.SetVisibility(true);
            mTxtDescripUnlockedWeapon.SetVisibility(true);
        }
        DisplayOfflineUserMessage();
    }

    void AddUnlockableItem(int index)
    {
        // Index 0 maps to theme 1, so the slots cover themes 1, 2 and 3. A slot whose theme
        // returns null is hidden.
        CycleThemeData themeData = CycleGameManager.pInstance.GetThemeData(index + 1);
        if (themeData != null)
        {
            mUnlockableItems[index].SetVisibility(true);
            UiItem iconItem = mUnlockableItems[index].FindChildItem("IcoUnlockable");
            UiItem buyItem = mUnlockableItems[index].FindChildItem("TxtBuy");
            iconItem.SetTexture(themeData._Icon);

            // The inventory id is turned into a string by adding it to an empty string. An owned
            // theme has its buy label hidden and both the slot and its icon disabled.
            if (CommonInventoryDataOffline.pInstance.IsItemPurchased("" + themeData._InventoryID))
            {
                if (buyItem != null)
                {
                    buyItem.SetVisibility(false);
                }
                iconItem.SetDisabled(true);
                mUnlockableItems[index].SetDisabled(true);
            }
            else
            {
                if (buyItem != null)
                {
                    buyItem.SetVisibility(true);
                }
                iconItem.SetDisabled(false);
                mUnlockableItems[index].SetDisabled(false);
            }
        }
        else
        {
            mUnlockableItems[index].SetVisibility(false);
        }
    }

    /// <summary>
    /// Runs again after the store closes so newly bought themes appear disabled. A slot with no
    /// theme data stays hidden, as AddUnlockableItem left it.
    /// </summary>
    void RefreshUnlockableItemProperty()
    {
        CycleThemeData themeData;
        for (int i = 0; i < mUnlockableItems.Count; ++i)
        {
            themeData = CycleGameManager.pInstance.GetThemeData(i + 1);
            if (themeData == null)
                continue;
            UiItem iconItem = mUnlockableItems[i].FindChildItem("IcoUnlockable");
            UiItem buyItem = mUnlockableItems[i].FindChildItem("TxtBuy");

            if (CommonInventoryDataOffline.pInstance.IsItemPurchased("" + themeData._InventoryID))
            {
                if (buyItem != null)
                {
                    buyItem.SetVisibility(false);
                }
                iconItem.SetDisabled(true);
                mUnlockableItems[i].SetDisabled(true);
            }
            else
            {
                if (buyItem != null)
                {
                    buyItem.SetVisibility(true);
                }
                iconItem.SetDisabled(false);
                mUnlockableItems[i].SetDisabled(false);
            }
        }
    }

    public override void ProcessClicked(UiItem item)
    {
        base.ProcessClicked(item);
        // Either the OK button or any item named BtnClose ends the screen, and the game manager is
        // told through OnBigBossEndDBOkBtnClick.
        if (item == mOkBtn || item.GetName() == "BtnClose")
        {
            SetVisibility(false);
            mRegisterMsg.SetVisibility(false);
            CycleGameManager.pInstance.OnBigBossEndDBOkBtnClick();
        }
        else if (item.GetName() == "BtnUnlockable1"
                 || item.GetName() == "BtnUnlockable2"
                 || item.GetName() == "BtnUnlockable3")
        {
            // This screen stays disabled, and the store holds exclusive input, until OnIAPClosed
            // runs.
            SetDisabled(true);
            UiIAP iap = CycleGameManager.pInstance.PopUpStore(gameObject);
            UiInterface.SetExclusive(iap, null);
        }
        else if (item == mRegisterMsg)
        {
            SetVisibility(false);
            UiRegister ui = (UiRegister)CycleGameManager.pInstance.PushToRegister(this);
            UiItem loginBtn = ui.FindItem("BtnLoginTab");
            UiItem guestBtn = ui.FindItem("RegisterPage").FindChildItem("BtnGuest");
            // The login tab and the guest button are disabled on the register screen, leaving
            // registration as the remaining path there.
            if (loginBtn != null)
            {
                loginBtn.SetDisabled(true);
            }
            if (guestBtn != null)
            {
                guestBtn.SetDisabled(true);
            }
        }
    }

    public void OnIAPClosed()
    {
        // Re-enables the screen after the store closes and refreshes the owned themes, since
        // purchases may have been made in the meantime.
        SetDisabled(false);
        RefreshUnlockableItemProperty();
    }

    void OnPromptMsgDBOK()
    {
        // Undoes the disabled state and clears any exclusive UI.
        SetDisabled(false);
        UiInterface.SetExclusive(null, null);
    }
}        
