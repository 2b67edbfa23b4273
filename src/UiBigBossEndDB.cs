/*
 * Shows an end-of-boss dialog that reports what the player just unlocked: a weapon item from the
 * cycle store, the current fire-shot mode, or both. When either one was already unlocked, its slot
 * shows a generic level-up line instead. Initialize caches the child UI items by name, so it must
 * run before Show. Show fills those items and may start an asynchronous bundle load, whose
 * completion arrives in OnItemLoaded to set the weapon icon. Show and OnItemLoaded both end with
 * DisplayOfflineUserMessage, which applies the offline layout over whatever visibility was set
 * before.
 */
using UnityEngine;

public class UiBigBossEndDB : UiBaseAchievements
{
	public float _VisibleTime = 0f;
	public AudioClip _Sound;
	/// <summary>
	/// Filler text for a slot whose content was already unlocked; it is localized each time it is
	/// shown.
	/// </summary>
	public LocaleString _GenericLevelUpText = new LocaleString("    Great job Cadet!  Keep blasting!");
	public CycleGameManager _CycleGameMgr;
	
	UiItem mImgUnlockedWeapon;
	UiItem mTxtUnlockedWeapon;
	UiItem mImgUnlockedAmmo;
	UiItem mTxtUnlockedAmmo;
	UiItem mOkBtn;
	UiItem mTxtMessage;
	
	/// <summary>
	/// Register prompt button: hidden for players with a user ID or who are logged in, and disabled
	/// while offline.
	/// </summary>
	UiItem mRegisterMsg;
	
	public override void  Initialize()
	{
		base.Initialize();
		mImgUnlockedWeapon = FindItem("ImgUnlockedWeapon");
		mTxtUnlockedWeapon = FindItem("TxtUnlockedWeapon");
		mImgUnlockedAmmo = FindItem("ImgUnlockedFireShots");
		mTxtUnlockedAmmo = FindItem("TxtUnlockedFireShots");
		mOkBtn = FindItem("BtnOK");
		mTxtMessage = FindItem ("TxtMessage1");
		mRegisterMsg = FindItem("BtnRegister");
	}
	
	public override void Update()
	{
		base.Update();
		// Checked every frame, so the register button disappears as soon as a login completes
		// while the dialog is open.
		if(LoginManager.pInstance.pIsLoggedIn)
		{
			mRegisterMsg.SetVisibility(false);
		}
	}
	
	/// <summary>  Should display:
	/// "Congratulations"
	/// "New Weapon Unlocked!" (text in screen)
	/// "<icon> <name of the damage system unlocked>"
	/// "New Fire Shots Unlocked!"
	/// "<icon> <text description of the fire shots: 
	///     Rapidfire! Hold down to hold down fire."
	/// </summary>
	public void Show(int inItemIdUnlocked, bool isWeaponAlreadyUnlocked, bool isAllFireShotsAlreadyUnlocked)
	{
		SetVisibility(true);
		if(_Sound != null)
		{
			SnChannel.Play(_Sound, "SFX_Pool", true);
		}
		
		mTxtMessage.SetVisibility(true);
		
		if(!isWeaponAlreadyUnlocked)
		{
			// Looks up the unlocked item by id in the cycle store; if the item is not found, the
			// weapon image and text are left as they are.
			StoreData store = ItemsInStoreData.FindStore(CycleGameManager.STORE_ID);
			ItemData item = store.FindItem(inItemIdUnlocked);
			if(item != null)
			{
				// Adds a hidden, non-interactive loading placeholder whose user data loads the
				// item's bundle; the icon reaches mImgUnlockedWeapon later through OnItemLoaded,
				// while the name is set right away.
				UiItem uiItem = AddItem(CoBundleLoader.GetLoadingItemStatic(new UiLevelUpItemData(this, item)));		
				if(uiItem != null)
				{
					uiItem.SetInteractive(false);
					CoBundleItemData itemData = (CoBundleItemData)uiItem.GetUserData();
					if(itemData == null)
					{
                        Debug.LogError("Item " + uiItem.GetName() + " missing user data");
					}
					else if(itemData.IsNotLoaded())
					{
						itemData.LoadResource();
					}
					uiItem.SetVisibility(false);
					mTxtUnlockedWeapon.SetText(item.ItemName);
				}
			}
		}
		else
		{
			mImgUnlockedWeapon.SetVisibility(false);
			mTxtUnlockedWeapon.SetVisibility(false);
		}
		
		if(!isAllFireShotsAlreadyUnlocked)
		{
			// Icon and shot name come from the controller's current weapon mode at the moment Show
			// runs.
			CycleWeaponModeUnlockData cwmData = _CycleGameMgr._CycleController.GetCurWeaponModeData();

			SetAmmoData(true, cwmData._IconTexture, cwmData._ShotName, 
				cwmData._ShotNameID, cwmData._ShotDescription, cwmData._ShotDescriptionID);
				
			// for the case the weapon is already unlocked but need to set the intro text
			// and delete the image
			if(isWeaponAlreadyUnlocked)
			{
				mImgUnlockedWeapon.SetTexture(null);
				mImgUnlockedWeapon.SetVisibility(true);
				mTxtUnlockedWeapon.SetText(_GenericLevelUpText.GetLocalizedString());
				mTxtUnlockedWeapon.SetVisibility(true);
			}
		}
		else
		{
			if(isWeaponAlreadyUnlocked)
			{
				// Nothing is new on either side: the ammo row and message are hidden, and the
				// weapon row shows the generic text with a blank image.
				SetAmmoData(false, null,string.Empty, 0, string.Empty, 0);
				mTxtMessage.SetVisibility(false);
				SetWeaponData(true, _GenericLevelUpText.GetLocalizedString());
			}
			else
			{
				// The weapon is new but the fire shots are not, so the ammo row becomes a blank
				// image with the generic text.
				mImgUnlockedAmmo.SetTexture(null);
				mImgUnlockedAmmo.SetVisibility(true);
				mTxtUnlockedAmmo.SetText(_GenericLevelUpText.GetLocalizedString());
			}
			
		}
		// hide the register for user
        if(UserInfo.pInstance!=null && UserInfo.pInstance.UserID != null)
        {
            mRegisterMsg.SetVisibility(false);
        }
        else
        {
            // A guest sees the register prompt only when the monetization data supplies a message;
            // without one, the prompt stays hidden.
            RegisterMsg RegisterMessage = MonetizationData.GetMonetizationRegisterMessage();
            if (RegisterMessage != null)
            {
                mRegisterMsg.SetText(RegisterMessage.message);
                mRegisterMsg.SetVisibility(true);
            }
            else
            {
                mRegisterMsg.SetVisibility(false);
            }
        }
        // Runs last so the offline state overrides the visibility choices made above.
        DisplayOfflineUserMessage();
	}

    /// <summary>
    /// Online, shows the message and overlay; offline, shows the offline message and hides both
    /// unlock images. The register button keeps its visibility but is disabled while offline.
    /// </summary>
    void DisplayOfflineUserMessage()
    {
        // Counts as online with a connection, so a guest without a user ID can sign up when connected.
        bool isOnline = UtUtilities.IsConnectedToWWW();

		mRegisterMsg.SetDisabled(!isOnline);
		
        UiItem uiItem;
        uiItem = FindItem("TxtMessage1");
        if (uiItem != null)
        {
            uiItem.SetVisibility(isOnline);
        }

        uiItem = FindItem("AniOverlay");
        if (uiItem != null)
        {
            uiItem.SetVisibility(isOnline);
        }

        uiItem = FindItem("OfflineMessage");
        if (uiItem != null)
        {
            uiItem.SetVisibility(!isOnline);
        }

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
        }
    }

    /// <summary>
    /// Uses only the x and y of each vector; items that were not found are skipped.
    /// </summary>
    void MoveAmmoUIToPos(Vector3 inNewImgPos, Vector3 inNewTextPos)
    {
        if (mImgUnlockedAmmo != null)
        {
            mImgUnlockedAmmo.SetPosition(inNewImgPos.x, inNewImgPos.y);
        }
        
        if (mTxtUnlockedAmmo != null)
        {
            mTxtUnlockedAmmo.SetPosition(inNewTextPos.x, inNewTextPos.y);
        }
        
    }
    
	/// <summary>
	/// A null texture keeps the current icon rather than clearing it, so callers that want a blank
	/// icon call SetTexture(null) themselves. The text is looked up in the string table by
	/// shotNameId, with shotName passed along.
	/// </summary>
	void SetAmmoData(bool isVisible, Texture2D iconText, string shotName, 
		int shotNameId, string shotDescp, int shotDescpId)
	{
		if(mImgUnlockedAmmo != null)
		{
			if(iconText != null)
			{
				mImgUnlockedAmmo.SetTexture(iconText);
			}
			
			mImgUnlockedAmmo.SetVisibility(isVisible);
		}
		
		if(mTxtUnlockedAmmo != null)
		{
			mTxtUnlockedAmmo.SetText(StringTable.GetStringData(shotNameId, shotName));
			mTxtUnlockedAmmo.SetVisibility(isVisible);
		}
		
	}
	
	/// <summary>
	/// When visible, shows a blank image and the given text; otherwise only the image is hidden and
	/// the text is left as it is.
	/// </summary>
	void SetWeaponData(bool isVisible, string weaponText)
	{
		if(isVisible)
		{
			if(mImgUnlockedWeapon != null)
			{
				mImgUnlockedWeapon.SetTexture(null);
				mImgUnlockedWeapon.SetVisibility(true);
			}
			
			if(mTxtUnlockedWeapon != null)
			{
				mTxtUnlockedWeapon.SetText(weaponText);
				mTxtUnlockedWeapon.SetVisibility(true);
			}
		}
		else
		{
			mImgUnlockedWeapon.SetVisibility(false);
		}
	}
	
	/// <summary>
	/// Receives the loaded item data from the placeholder created in Show. Because the load can
	/// finish after Show, the offline layout is applied again afterwards.
	/// </summary>
	public override void OnItemLoaded(UiLevelUpItemData idata)
	{
		if(mImgUnlockedWeapon != null)
		{
			mImgUnlockedWeapon.SetTexture(idata._IconTexture);
			mImgUnlockedWeapon.SetVisibility(true);
			mTxtUnlockedWeapon.SetVisibility(true);
		}
        DisplayOfflineUserMessage(); 
	}
	
	public override void ProcessClicked(UiItem item)
	{
		// The OK button and any clicked item named BtnClose both hide the dialog and return
		// control to the game manager.
		if(item == mOkBtn || item.GetName() == "BtnClose")
		{
			SetVisibility(false);
			_CycleGameMgr.OnBigBossEndDBOkBtnClick();
		}
		else if(item == mRegisterMsg)
		{
			// Opens registration with this dialog as the return target, then disables its login
			// tab and guest button, leaving registration as the only option.
			UiRegister registerDB = (UiRegister)CycleGameManager.pInstance.PushToRegister(this);

			UiItem loginTab = registerDB.FindItem("BtnLoginTab");
			UiItem registerPage = registerDB.FindItem("RegisterPage");			
			UiItem guest = registerPage.FindChildItem("BtnGuest");

			if(loginTab != null) { loginTab.SetDisabled(true);}
			if(guest != null){ guest.SetDisabled(true);}
		}
	}
	
	public override void OnDestroy()
	{
		base.OnDestroy();
		// Drops the references to the manager and the clip when the object is destroyed.
		_CycleGameMgr = null;
		_Sound = null;
	}
}
