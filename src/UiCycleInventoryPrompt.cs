/*
 * Shows a modal prompt to buy either the theme tied to a weapon or a store item such as a lesson
 * pack. ShowDB or ShowDBItemBuy fills in the title, message, cost and gem total, makes the prompt
 * exclusive under _MaskTexture, and stores the calling object in _MsgObject. One of them must run
 * before any click, because every exit path sends its result to _MsgObject. OK or Close destroys
 * the prompt and sends OnBackFromDialog. Buy spends gems and sends MarkItemBought. Holding the
 * store button longer than _SecToWaitToProcessClick sends GoToStore.
 */
using UnityEngine;

public class UiCycleInventoryPrompt : UiInterface
{
	UiItem mBtnOK = null;
	UiItem mBtnClose = null;
	UiItem mImgTheame = null;
	UiItem mBtnStore = null;
	UiItem mTxtMessage = null;
	UiItem mTxtTheme = null;
	UiItem mTxtCost = null;
	UiItem mBtnBuy = null;
	UiItem mTxtTotalGems = null;
	UiItem mAniGemCount = null;
	/// <summary>
	/// Sent back with MarkItemBought so the caller knows which kind of item was bought; ShowDB and
	/// ShowDBItemBuy overwrite it.
	/// </summary>
	StoreItemType mItemType = StoreItemType.WEAPON;
	public LocaleString _GoTOStoreMsg;
	UiGenericDB mGenericDB;
	/// <summary>
	/// The press-and-hold timer for the store button: it is armed on press and reset on hover exit,
	/// on click and once the hold fires.
	/// </summary>
	bool mIsHoldingButton;
	float mSecElapsed;
	GameObject _MsgObject;
	/// <summary>
	/// The ID that BuyItem charges for and records. It is null after ShowDB when no theme matches
	/// the weapon.
	/// </summary>
	string mInventoryID;
	/// <summary>
	/// The time in seconds the store button must be held before GoToStore is sent.
	/// </summary>
	public float _SecToWaitToProcessClick = 3f;
	public Texture _MaskTexture;
	
	public override void Initialize()
	{
		base.Initialize();
		mBtnOK = FindItem("BtnOK");
		mBtnClose = FindItem("BkgDBGeneric").FindChildItem ("BtnClose");
		mImgTheame = FindItem("ImgTheame");
		mBtnStore = FindItem ("BtnStore");
		mTxtMessage = FindItem ("TxtMessage");
		mTxtCost = FindItem ("TxtCost");
		mTxtTheme = FindItem ("TxtTheme");
		mBtnBuy = FindItem ("BtnBuy");
		mTxtTotalGems = FindItem ("TxtTotal");
		mAniGemCount = FindItem ("AniGemCount");
		mAniGemCount.SetVisibility (true);
	}
	
	public override void Start()
	{
		base.Start();
		
	}
	
	/// <summary>
	/// Callback handed to GetInventoryIcon. On COMPLETE the loaded object is cast to Texture and
	/// shown; ERROR is only logged, and other events are ignored.
	/// </summary>
	public void IconAssetLoaded(string inURL, RsResourceLoadEvent inEvent, float inProgress, object inFile)
	{
		if(inEvent == RsResourceLoadEvent.COMPLETE)
		{
			Debug.Log("asset loaded is = "+inURL);
			mImgTheame.SetTexture((Texture) inFile);
		}
		else if(inEvent == RsResourceLoadEvent.ERROR)
		{
			Debug.Log("Failed to load store asset data" );
		}
	}

	/// <summary>
	/// msg is a format string whose {0} receives the localized theme title, or an empty string when
	/// no theme matches. For example, a weapon ID found in no _TrackPieceData entry gives idx -1, a
	/// null mInventoryID and empty cost and theme text.
	/// </summary>
	public void ShowDB (int weaponInventoryID, string msg , bool isStoreOption, GameObject uiInvMenu, StoreItemType itemType)
	{
		mItemType = itemType;
		SetVisibility (true);
		SetExclusive(this, (Texture2D)_MaskTexture);
		_MsgObject = uiInvMenu;
		Texture themeIcon = CycleGameManager.pInstance.GetWeaponRelatedThemeIcon (weaponInventoryID);
		if (themeIcon != null) {
			mImgTheame.SetTexture (themeIcon);
		}
		
		int idx = GetThemeDataIdx (weaponInventoryID);
		// Stores the matched theme's inventory ID as a string, so that BuyItem and the price
		// lookups can use it.
		mInventoryID = (idx != -1) ? "" + CycleGameManager.pInstance._TrackPieceData [idx]._InventoryID : null;
		mTxtTotalGems.SetText ("" + IAPInfo.pInstance.pGemCount);
		if (idx != -1) {
			float themePrice = IAPInfo.pInstance.GetThemePrice (mInventoryID);
			// Without the store option, the cost and the gem icon are hidden, because Buy and
			// Store are hidden as well.
			if(!isStoreOption)
			{
				mTxtCost.SetText ("");
				FindItem("IcoGem").SetVisibility(false);
			}
			else
			{	
				mTxtCost.SetText ("" + themePrice);
				// Greys out Buy when the gems fall short. For example, a price of 50 with 30 gems
				// disables it.
				if(themePrice > IAPInfo.pInstance.pGemCount)
				{
					mBtnBuy.SetDisabled(true);
				}
			}
			mTxtTheme.SetText (CycleGameManager.pInstance._TrackPieceData[idx]._Title.GetLocalizedString());
			mTxtMessage.SetText(string.Format (msg, CycleGameManager.pInstance._TrackPieceData[idx]._Title.GetLocalizedString()));
		} else {
			mTxtCost.SetText ("");
			mTxtTheme.SetText ("" );
			mTxtMessage.SetText(string.Format (msg, ""));
		}
		mBtnBuy.SetVisibility (isStoreOption);
		mBtnStore.SetVisibility (isStoreOption);
	}

	public void ShowDBLesson (string inventoryID, string msg , GameObject uiInvMenu)
	{
		ShowDBItemBuy (inventoryID, msg, uiInvMenu, StoreItemType.LESSON_PACK);
	}

	/// <summary>
	/// Unlike ShowDB, this always shows Buy and Store. It loads the icon asynchronously into
	/// IconAssetLoaded.
	/// </summary>
	public void ShowDBItemBuy (string inventoryID, string msg , GameObject uiInvMenu, StoreItemType itemType)
	{
		mItemType = itemType;
		SetVisibility (true);
		SetExclusive(this, (Texture2D)_MaskTexture);
		_MsgObject = uiInvMenu;
		mInventoryID = inventoryID;
		mTxtTotalGems.SetText ("" + IAPInfo.pInstance.pGemCount);
		
		IAPInfo.pInstance.GetInventoryIcon (inventoryID, IconAssetLoaded);
		
		float itemPrice = IAPInfo.pInstance.GetItemPrice (inventoryID);
		mTxtCost.SetText ("" + itemPrice);
		mTxtTheme.SetText (IAPInfo.pInstance.GetInventoryName(inventoryID) );
		// A null msg falls back to the item's description. If the item is unaffordable, either
		// text is replaced by _GoTOStoreMsg.
		if(msg == null)
		{
			msg = IAPInfo.pInstance.GetInventoryDesc(inventoryID);
		}
		if(itemPrice > IAPInfo.pInstance.pGemCount)
		{
			msg = _GoTOStoreMsg.GetLocalizedString();
			mBtnBuy.SetDisabled(true);
		}

		mTxtMessage.SetText (msg );

		mBtnBuy.SetVisibility (true);
		mBtnStore.SetVisibility (true);
	}

	public override void ProcessMousePress( UiItem item )
	{
		base.ProcessMousePress (item);
		mIsHoldingButton = true;
		mSecElapsed = 0f;
	}
	
	public override void ProcessHoverExit( UiItem item )
	{
		base.ProcessHoverExit(item);
		mIsHoldingButton = false;
		mSecElapsed =0f;
	}
	
	/// <summary>
	/// While the button is held, each call adds Time.deltaTime. Only the store button acts once the
	/// total passes the threshold, and the timer is reset so the hold fires once.
	/// </summary>
	public override void ProcessMouseDown( UiItem item )
	{
		base.ProcessMouseDown(item);
		if (mIsHoldingButton) {
			mSecElapsed += Time.deltaTime;
			
			if (mSecElapsed > _SecToWaitToProcessClick) {
				mIsHoldingButton = false;
				mSecElapsed = 0f;		
				
				if (item == mBtnStore ) {
					SetExclusive (null, null);
					// Destroy takes effect at the end of the frame, so _MsgObject can still be
					// messaged on the next line.
					Destroy (gameObject);
					_MsgObject.SendMessage ("GoToStore", SendMessageOptions.DontRequireReceiver);
				}
			}
		}
	}
	
	public override void ProcessClicked(UiItem item)
	{
		base.ProcessClicked(item);
		mIsHoldingButton = false;
		mSecElapsed =0f;		
		
		if (item == mBtnOK || item == mBtnClose) {
			SetExclusive(null, null);
			SetVisibility(false);
			Destroy (gameObject);
			_MsgObject.SendMessage("OnBackFromDialog", SendMessageOptions.DontRequireReceiver);
		}
		else if(item == mBtnBuy)
		{
			BuyItem();
		}
	}
	
	/// <summary>
	/// Checks the price again and does nothing if the gems fall short. After recording the item, it
	/// also records the all-themes and all-lessons bundle IDs once every theme or every lesson is
	/// owned. The (int) cast truncates the price, so a price of 25.9 with 40 gems leaves 15.
	/// </summary>
	public void BuyItem()
	{
		float itemPrice = IAPInfo.pInstance.GetItemPrice (mInventoryID);
		if (itemPrice <= IAPInfo.pInstance.pGemCount) {
			CommonInventoryDataOffline.AddPurchasedItem(mInventoryID);
			if(IAPInfo.pInstance.IsAllThemesPurchased())
				CommonInventoryDataOffline.AddPurchasedItem(IAPInfo.pInstance._AllThemesID);	
			if(IAPInfo.pInstance.IsAllLessonsPurchased())
				CommonInventoryDataOffline.AddPurchasedItem(IAPInfo.pInstance._AllLessonsID);	
			
			IAPInfo.pInstance.pGemCount -= (int) itemPrice;
			
			SetExclusive(null, null);
			SetVisibility(false);
			Destroy (gameObject);
			_MsgObject.SendMessage("MarkItemBought", mItemType, SendMessageOptions.DontRequireReceiver);
		}
	}
	
	private void OnIAPNotSupported()
	{
		IAPInfo.pInstance.OnIAPDBClose ();
		SetExclusive (this, (Texture2D)_MaskTexture);
	}
	
	/// <summary>
	/// A linear search that returns the index of the first theme whose _WeaponID matches, or -1 if
	/// none does.
	/// </summary>
	public int GetThemeDataIdx(int weaponInventoryID)
	{
		for (int i=0; i<CycleGameManager.pInstance._TrackPieceData.Length; i++){
			CycleThemeData themeData = CycleGameManager.pInstance._TrackPieceData[i];
			if (themeData._WeaponID == weaponInventoryID)
				return i;
		}
		return -1;
	}
	
	/// <summary>
	/// Instantiates the generic dialog prefab, gives it exclusive focus and sets it to send
	/// onOKMessage back to this object. Only the third of its four buttons is shown.
	/// </summary>
	UiGenericDB ShowGenericDB(string text,string onOKMessage)
	{
		GameObject go = (GameObject) Instantiate (RsResourceManager.LoadAssetFromResources ("PfUiGenericDB"));	
		mGenericDB = go.GetComponent<UiGenericDB>();
		SetExclusive (mGenericDB, (Texture2D)_MaskTexture);
		mGenericDB.SetButtonVisibility (false, false, true, false);
		mGenericDB._MessageObject = gameObject;
		mGenericDB._OKMessage = onOKMessage;
		mGenericDB.SetText(text, false);
		return mGenericDB;
	}
	
	/// <summary>
	/// Blocks interaction while show is true.
	/// </summary>
	void ShowLoading(bool show)
	{
		SetInteractive (!show);
	}
	
	public override void OnDestroy()
	{
		base.OnDestroy();
	}
}
