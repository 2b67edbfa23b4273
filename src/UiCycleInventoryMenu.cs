/*
 * UiInventoryItemData wraps one store ItemData for bundle loading. When all its downloads finish,
 * it sizes the entry and hands itself to its menu. UiCycleInventoryMenu asks ItemsInStoreData for
 * the store, then starts one load per item. Each loaded item becomes a weapon entry duplicated
 * from the sibling UiCycleInventory, with mInventoryIDs kept in step with the scroll entries.
 * Selecting an owned weapon equips it on the game's controller; otherwise a prompt explains the
 * lock or offers purchase. Showing the menu recomputes every entry's lock and buy markers.
 */
using UnityEngine;
using System.Collections.Generic;

public class UiInventoryItemData : CoBundleItemData {
	
	public string _PrefResName=string.Empty;
	public string _TextResName=string.Empty;
	public int _ItemID=-1;
	public int _Quantity;
	public UiCycleInventoryMenu _Menu;
	public int _WH;
	public bool _Locked;
	public ItemData mItem=null;
	public UiInventoryItemData(){}
	/// <summary>
	/// The rollover path is "Bundle/DialogName" only when a rollover exists, and only the first
	/// texture name is kept. The entry counts as locked only for an item marked locked when the
	/// user is not a member.
	/// </summary>
	public UiInventoryItemData(UiCycleInventoryMenu menu, ItemData item,int wh, int quantity)
	{		
		mItem=item;
		string dialogRes = string.Empty;
		if (item.Rollover != null)
		{
			dialogRes = item.Rollover.Bundle+"/"+ item.Rollover.DialogName;
		}
		string texName = string.Empty;
		if (item.Texture != null && item.Texture.Length > 0)
		{
			texName = item.Texture[0].TextureName;
		}
				
		_Menu=menu;
		_ItemTextureData.Init(item.IconName);
		_ItemRVOData.Init(dialogRes);
		_PrefResName=item.AssetName;
		_TextResName=texName;
		_ItemID = item.ItemID;
		_Quantity=quantity;
		_WH=wh;
		
		_Locked = (item.Locked && !SubscriptionInfo.pIsMember);
	}
	
	public override void OnAllDownloaded()
	{
		base.OnAllDownloaded();		
		// A positive size scales the entry to a square; OnStoreLoaded passes 80, giving 80 × 80
		// pixels.
		if(_WH>0)
			GetItem().SetScaleInPixels(_WH,_WH);
		_Menu.OnItemLoaded(this);
	}
	
}

public class UiCycleInventoryMenu : UiScrollMenu {
	
	/// <summary>
	/// The weapon toggle pressed last, released when another is pressed so only one stays down.
	/// </summary>
	private UiToggleButton mPrevSelected = null;
	public int _DefaultCategoryID = 0;
	private int mCategoryID = -1;
	public Texture	_LockedIcon;
	public int _LockIconOffX;
	public int _LockIconOffY;
	public int _EquipIconOffX = 25;
	public int _EquipIconOffY = 25;
	
	/// <summary>
	/// Inventory id of each scroll entry, in the order the entries were added, which is the order
	/// downloads completed.
	/// </summary>
	private List<int> mInventoryIDs = new List<int>();
	private UiCycleInventory mCycleInventory;

	public AudioClip 	_NonMembLockedVO;				///< VO to be played when a non-member wants to 'equip' a locked item
	public LocaleString	_GoToStoreMsg; 					///< "for more options, visit the store!" Text to go to the store.
	UiCycleInventoryPrompt mUiCycleInventoryPrompt;
	CycleController mCycleController;

	public CycleController pCycleController
	{
		get { return mCycleController; }
		set { mCycleController = value; }
	}

	/// <summary>
	/// The category and sibling panel are set before base initialization, and the store load starts
	/// last.
	/// </summary>
	public override void Initialize (UiInterface parentInt)
	{
		mCategoryID = _DefaultCategoryID;
		
		mCycleInventory  = GetComponent<UiCycleInventory>();

		base.Initialize (parentInt);
		AddAllStoreItems();
		
	}

	public override void ProcessSelected(UiItem item, int idx)
	{
		base.ProcessSelected(item, idx);
		SetSelectedItem(item.GetParentItem());
		if(item!=null && item.GetName()=="BtnWeapon")
		{
			if (mPrevSelected != null && mPrevSelected != (UiToggleButton)item && !mPrevSelected.IsUp())
				mPrevSelected.SetStateUp(true);
			
			mPrevSelected = (UiToggleButton)item;

			if(CycleGameManager.pInstance._CycleController!=null)
			{
				int weaponID = getInventoryID(GetSelectedItemIndex());

				int themeId = CycleGameManager.pInstance.GetWeaponRelatedThemeId(weaponID);
				// -1 means the weapon is not in the inventory for this category. In that case the
				// prompt depends on whether the weapon's theme is owned (found or purchased).
				int listIndex = CommonInventoryDataOffline.pInstance.FindItemIndex(weaponID, mCategoryID);
				if(listIndex == -1)
				{
					if(CommonInventoryDataOffline.pInstance.FindItem(themeId)!=null || CommonInventoryDataOffline.pInstance.IsItemPurchased("" + themeId))
					{
						ShowMessageDB(weaponID,true);
					}
					else
					{
						ShowMessageDB(weaponID,false);
					}
				}
				else
				{
					CycleGameManager.pInstance._CycleController.SelectWeapon(weaponID);
					CycleGameManager.pInstance._CycleController.UpdateWeapons();
				}
			}
		}
	}


	/// <summary>
	/// isBuyed selects the grayed-out explanation and a prompt without a buy option; otherwise the
	/// store message and a buy option. Both this menu and the parent panel are disabled.
	/// </summary>
	void ShowMessageDB(int invID, bool isBuyed)
	{		
		SetDisabled( true );
		// if the DB will be blocked because of blocked internet.
		if(PairDataPlayerPrefs.ShowOfflineOrConnectionErrorDB(gameObject))
			return;

		// if not, show the appropriate dialog.
		string msg;
		if(isBuyed)
			msg = CycleGameManager.pInstance._CycleController.GetWeaponGrayedOutClickMsg(invID);
		else
			msg = CycleGameManager.pInstance._CycleController.GetBuyFromStoreMsg(invID);

		mCycleInventory.SetDisabled(true);
		GameObject pfUI = Instantiate( (GameObject)RsResourceManager.LoadAssetFromResources( "PfUiCycleInventoryPromptDB" ) ) as GameObject;
		mUiCycleInventoryPrompt =  (UiCycleInventoryPrompt)pfUI.GetComponent("UiCycleInventoryPrompt");	// reference for the DB script.
		mUiCycleInventoryPrompt.ShowDB( invID, msg , !isBuyed ,gameObject,StoreItemType.Cycle);		
	}
	
	void OnPromptMsgDBOK()
	{
		// OK button event from the SocialDB.
		LoginManager.DestroyGenericDB(null);
		SetDisabled(false);
		SetVisibility(true);
	}
	/// <summary>
	/// Only Cycle purchases are handled here. The weapon's theme is now owned but the weapon is
	/// still missing from the inventory, so the entry moves from Buy to lock, matching the
	/// theme-owned case in SetVisibility.
	/// </summary>
	public void MarkItemBought(StoreItemType itemType) 
	{
		if(itemType == StoreItemType.Cycle)
		{
			UiItem buyBtn = GetSelectedItem().FindChildItem("BtnBuy");
			if( buyBtn != null)
				buyBtn.SetVisibility(false);
			UiItem lockIcon = GetSelectedItem().FindChildItem("AniLock");
			if( lockIcon != null)
			{
				lockIcon.SetVisibility(true);
			}
			else
			{
				AddLock(GetSelectedItem());
			}
			OnBackFromDialog();
		}
	}

	public void OnBackFromDialog()
	{
		SetDisabled(false);
		mCycleInventory.SetDisabled(false);
	}

	private int getInventoryID(int index)
	{
		return mInventoryIDs[index];
	}
	
	/// <summary>
	/// Weapons already in the inventory get no markers. A weapon whose theme is owned gets a lock;
	/// any other weapon gets the Buy badge.
	/// </summary>
	public void AddProperties(UiItem item, int inventoryID)
	{
		int itemIndex = CommonInventoryDataOffline.pInstance.FindItemIndex(inventoryID, mCategoryID);

		if( itemIndex < 0)
		{
			int themeId = CycleGameManager.pInstance.GetWeaponRelatedThemeId(inventoryID);
			if(CommonInventoryDataOffline.pInstance.FindItem(themeId)!=null || CommonInventoryDataOffline.pInstance.IsItemPurchased("" + themeId))
			{
				AddLock(item);
			}
			else
			{
				AddBuy(item);
			}
		}
	}
	/// <summary>
	/// Each call adds a new 60 × 60 centred child. Callers look up an existing AniLock first and
	/// reuse it when present.
	/// </summary>
	public void AddLock(UiItem item)
	{
		UiItem lockIcon = new UiItem(_LockedIcon, _LockIconOffX, _LockIconOffY, 0);
		lockIcon.SetInteractive(false);
		lockIcon.SetCenterReg(true);
		lockIcon.SetScaleInPixels(60, 60);
		lockIcon.SetName("AniLock");
		item.AddChildItem(lockIcon);
	}
	public void AddBuy(UiItem item)
	{
		UiItem buy = item.FindChildItem("BtnBuy");
		buy.SetVisibility(true);
		buy.SetInteractive(false);
	}
	/// <summary>
	/// Asynchronous; OnStoreLoaded later reads the items for the same STORE_ID.
	/// </summary>
	public void AddAllStoreItems()
	{
		ItemsInStoreData.Load(CycleGameManager.STORE_ID,gameObject);
	}

	public void OnItemLoaded(UiInventoryItemData invItemData)
	{
		// attach the texture
		UiItem weapon = mCycleInventory.DuplicateItemTemplate();
		int inventoryID=0;		
		if(weapon!=null)
		{			
			inventoryID=invItemData._ItemID;				
			UiItem weaponsItem = weapon.FindChildItem("AniWeapon");
			if(weaponsItem!=null)
			{
				weaponsItem.SetTexture(invItemData. _IconTexture);
			}
			else
			{
				UtDebug.LogError("Templete weapon slot not availabele ");
			}
			AddProperties(weapon , inventoryID);
			AddItem(weapon);
			// The id is added together with the entry, which keeps mInventoryIDs index-aligned
			// with the scroll items.
			mInventoryIDs.Add(inventoryID);
			weapon.SetVisibility(true);
		}
		else
		{
			UtDebug.LogError("Templete not availabele ");
		}
	}	
	
	/// <summary>
	/// Each item gets an 80-pixel size and quantity 1 and is registered with CoBundleLoader before
	/// its load starts. It reaches OnItemLoaded through OnAllDownloaded.
	/// </summary>
	public void OnStoreLoaded()
	{			
		ItemData[] items = ItemsInStoreData.GetItems(CycleGameManager.STORE_ID);
		
		foreach( ItemData item in items)
		{				
			UiInventoryItemData itemData = new UiInventoryItemData(this, item,80,1);
			
			CoBundleLoader.GetLoadingItemStatic(itemData);				
			itemData.LoadResource();
		}						
	}
	
	public override void SetVisibility(bool t)
	{
		base.SetVisibility( t );
		// Only showing triggers a refresh. Each entry ends up in one of three states: owned (no
		// markers), theme owned (lock, no Buy) or neither (Buy). This assumes mItems[i] matches
		// mInventoryIDs[i].
		if (t)
		{
			for (int i=0; i<mInventoryIDs.Count; i++)
			{
				UiItem lockIcon = mItems[i].FindChildItem("AniLock");
				if (CommonInventoryDataOffline.pInstance.FindItemIndex(mInventoryIDs[i],mCategoryID) != -1)
				{
					if (lockIcon != null)
						lockIcon.SetVisibility(false);
					UiItem buyBtn = mItems[i].FindChildItem("BtnBuy");
					if( buyBtn != null)
						buyBtn.SetVisibility(false);
				}
				else
				{

					int themeId = CycleGameManager.pInstance.GetWeaponRelatedThemeId(mInventoryIDs[i]);
					if(CommonInventoryDataOffline.pInstance.FindItem(themeId)!=null || CommonInventoryDataOffline.pInstance.IsItemPurchased("" + themeId))
					{
						// remove BUY tag
						UiItem buyBtn = mItems[i].FindChildItem("BtnBuy");
						if( buyBtn != null)
							buyBtn.SetVisibility(false);

						if (lockIcon != null)
						{
							lockIcon.SetVisibility(true);
						}
						else
						{
							AddLock(mItems[i]);
						}					
					}
					else
					{
						AddBuy(mItems[i]);					
					}
				}
			}
		}
	}

	
	/// <summary>
	/// Closing the parent inventory first installs the chosen rider, then the social UI is hidden
	/// and the store is opened.
	/// </summary>
	public void GoToStore()
	{
		SetVisibility(false);
		mCycleInventory.CloseInventory();
		CycleGameManager.pInstance._UiSocial.SetVisibility(false);
		CycleGameManager.pInstance.PushToStoreFromInventory();
	}	
}
