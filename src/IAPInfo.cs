/*
 * Keeps store-side purchase state as a single instance that lives across scene loads and receives
 * messages through IAPManager. It answers price, icon, name, description and prefab lookups by
 * searching the lists of PSSlideStoreData.pSlideStoreSettings in a fixed order. Gem totals go
 * through PairDataPlayerPrefs, so Start waits until that store is ready. A billing-support message
 * calls RestorePurchases, which holds mRestoringPurchase until a restore success or failure
 * message clears it. Success also writes a PlayerPrefs flag so later runs skip the restore.
 * Purchase dialogs are built on demand, one at a time, and removed by OnIAPDBClose.
 */
using UnityEngine;
using System.Collections;
using System;
public class IAPInfo : MonoBehaviour {
	
	//PlayerPrefs to check for restored purchases.
	public const string RESTORED_PURCHASES = "RESTORED_PURCHASES";
	
	// PlayerPrefs to check for Gem purchases.
	public const string KEY_GEMCOUNT = "GEMCOUNT";
	
	public bool pIsProductListReceived = false;
	//Associative array of all the store item identifiers.
	public ProductIdentifier[] _ProductIdentifiers;
	
	public LocaleString _PurchaseSuccessMsg = new LocaleString("Purchase complete. Thank you for your purchase!");
	public LocaleString _RestoreFailedMsg = new LocaleString("No purchases were found to restore.");
	public LocaleString _RestoreSuccessMsg = new LocaleString("Purchase've been successfully restored.");
	public LocaleString _ProductDataFailed = new LocaleString("Unable to connect to Store. Please try after sometime.");
	public LocaleString _IABNotSupportedMsg = new LocaleString("IAB Not Supported!");
	
	/// <summary>
	/// Item IDs of the bundle entries in the theme and lesson lists; IsAllThemesPurchased and
	/// IsAllLessonsPurchased treat ownership of these as owning the whole list. NonSerialized keeps
	/// Inspector values from replacing them.
	/// </summary>
	[System.NonSerialized] public string _AllThemesID = "buyallthemes";
	[System.NonSerialized] public string _AllLessonsID = "buyalltopics";
	
	/// <summary>
	/// Asset bundle path handed to RsResourceManager.LoadAssetFromBundle by GetInventoryIcon for
	/// every icon lookup.
	/// </summary>
	public string _IconsBundleName = "RS_DATA/StoreIcons.unity3d";
	
	/// <summary>
	/// Set by RestorePurchases and cleared by either restore handler; while true, further restore
	/// requests are ignored.
	/// </summary>
	private bool mRestoringPurchase = false;
	private bool mIsBillingSupported = false;
	/// <summary>
	/// Becomes true after the first billing-support message whatever its result, so a false
	/// pIsBillingSupported can be told apart from an answer not yet received.
	/// </summary>
	private bool mIsBillingEventTriggered = false;
	
	/// <summary>
	/// The purchase dialog now on screen, or null; both ShowIAPPurchaseGenericDB overloads build
	/// one only while this is null, and OnIAPDBClose resets it.
	/// </summary>
	private UiGenericDB mGenericDB;
	
	/// <summary>
	/// Created in Start, so pIAPList returns null until this object's first Start has run.
	/// </summary>
	private Hashtable mIAPList; 

		
	public bool pRestoringPurchase
	{
		get
		{
			return mRestoringPurchase;
		}
	}
	
	public bool pIsBillingSupported
	{
		get
		{
			return mIsBillingSupported;
		}
	}
	
	public bool pIsBillingEventTriggered
	{
		get
		{
			return mIsBillingEventTriggered;
		}
	}
	
	public UiGenericDB pGenericDB
	{
		get
		{
			return mGenericDB;
		}
	}
	
	public Hashtable pIAPList
	{
		get
		{
			return mIAPList;
		}
	}
	
	/// <summary>
	/// Assigned in Awake with no duplicate check, so the most recently awakened IAPInfo is the one
	/// returned.
	/// </summary>
	static private IAPInfo mInstance = null;
	static public IAPInfo pInstance
	{
		get
		{
			return mInstance;
		}
	}
	
	/// <summary>
	/// Each get and set goes through PairDataPlayerPrefs, so whether the value sits in PlayerPrefs
	/// or in PairData depends on guest mode and sync state there; a missing key reads as 0.
	/// </summary>
	public int pGemCount {
		get {
			int gem = PairDataPlayerPrefs.GetInt (KEY_GEMCOUNT, 0);
			return gem;
		}
			
		set {
			PairDataPlayerPrefs.SetInt (KEY_GEMCOUNT, value);
		}
	}
	
	//Awake is called before Start for every object.
	void Awake()
	{
		mInstance = this;
		// Keeps this object, and with it its IAPManager registration, alive across scene loads.
		DontDestroyOnLoad(gameObject);
	}

	
	IEnumerator Start()
	{
		mIAPList = new Hashtable();

		if (IAPManager.pInstance != null)
		{
			// Paired with RemoveFromMsglist in OnDestroy.
			IAPManager.pInstance.AddToMsglist(gameObject);
		}


		// Yields one frame at a time until PairDataPlayerPrefs has loaded its record, because gem
		// reads before that can come from the wrong store.
		while (!PairDataPlayerPrefs.pIsReady){
			yield return null;
		}
		// Reads the stored count and writes it straight back, so SetInt stores it again in
		// whichever store it selects for the current login mode.
		pGemCount = PairDataPlayerPrefs.GetInt (KEY_GEMCOUNT, 0);
	}
	
	
	public void InitializeAmazonIAP()
	{
		// One slot per track piece and lesson; track piece 0 is skipped, which leaves exactly the
		// last slot for the unlock-all-themes ID. With 4 track pieces and 3 lessons there are 7
		// slots: pieces 1 to 3 fill slots 0 to 2, lessons fill 3 to 5, and the unlock-all ID goes
		// into slot 6.
		string[] lProductIDArr = new string[CycleGameManager.pInstance._TrackPieceData.Length + CycleGameManager.pInstance._Lessons.Length];
		int index = 0;
		for (int i = 1; i < CycleGameManager.pInstance._TrackPieceData.Length; i++) {
			lProductIDArr[index] = CycleGameManager.pInstance._TrackPieceData[i]._AppStoreID;
			index++;
		}
		
		for (int i = 0; i < CycleGameManager.pInstance._Lessons.Length; i++) {
			lProductIDArr[index] = CycleGameManager.pInstance._Lessons[i]._AppStoreID;
			index++;
		}
		lProductIDArr[index] = CycleGameManager.pInstance._UnlockAllThemes._AppStoreID;
	}

	/// <summary>
	/// Records the support result and starts a restore when billing is supported; the event is
	/// marked as received only after that call returns.
	/// </summary>
	void OnIsBillingSupported(bool isSupported)
	{
		mIsBillingSupported = isSupported;
		if (mIsBillingSupported == true)
		{
			RestorePurchases();
		}
		mIsBillingEventTriggered = true;
	}
	
	/// <summary>
	/// Second message name that forwards to OnIsBillingSupported.
	/// </summary>
	void billingSupportedEvent(bool isSupported)
	{
		OnIsBillingSupported(isSupported);
	}
	
	/// <summary>
	/// No break, so when several content entries share invID the last one's price is returned; 0
	/// means nothing matched.
	/// </summary>
	public float GetContentPrice(string invID)
	{
		float foundItemPrice = 0;
		for (int i = 0; i < PSSlideStoreData.pSlideStoreSettings.contentDataList.Length; i++)
		{
			if (PSSlideStoreData.pSlideStoreSettings.contentDataList[i].itemId == invID)
			{
				foundItemPrice = PSSlideStoreData.pSlideStoreSettings.contentDataList[i].price;
			}
		}


		return foundItemPrice;
	}

	/// <summary>
	/// Same search over the theme list: last match wins, 0 when not found.
	/// </summary>
	public float GetThemePrice(string invID)
	{
		float foundItemPrice = 0;
		for (int i = 0; i < PSSlideStoreData.pSlideStoreSettings.themeDataList.Length; i++)
		{
			if (PSSlideStoreData.pSlideStoreSettings.themeDataList[i].itemId == invID)
			{
				foundItemPrice = PSSlideStoreData.pSlideStoreSettings.themeDataList[i].price;
			}
		}


		return foundItemPrice;
	}

	/// <summary>
	/// Searches themes, then content, riders and characters, moving on only while the result is
	/// still the -1 marker; an unmatched ID returns 0, so a missing item and a free one look the
	/// same to callers.
	/// </summary>
	public float GetItemPrice(string invID)
	{
		float foundItemPrice = -1;
		// No break here, so duplicate theme IDs resolve to the last match, while the later lists
		// stop at the first.
		for (int i = 0; i < PSSlideStoreData.pSlideStoreSettings.themeDataList.Length; i++)
		{
			if (PSSlideStoreData.pSlideStoreSettings.themeDataList[i].itemId == invID)
			{
				foundItemPrice = PSSlideStoreData.pSlideStoreSettings.themeDataList[i].price;
			}
		}

		if (foundItemPrice == -1) {
			for (int i = 0; i < PSSlideStoreData.pSlideStoreSettings.contentDataList.Length; i++)
			{
				if (PSSlideStoreData.pSlideStoreSettings.contentDataList[i].itemId == invID)
				{
					foundItemPrice = PSSlideStoreData.pSlideStoreSettings.contentDataList[i].price;
					break;
				}
			}
		}
		if (foundItemPrice == -1) {
			for (int i = 0; i < PSSlideStoreData.pSlideStoreSettings.riderDataList.Length; i++)
			{
				if (PSSlideStoreData.pSlideStoreSettings.riderDataList[i].itemId == invID)
				{
					foundItemPrice = PSSlideStoreData.pSlideStoreSettings.riderDataList[i].price;
					break;
				}
			}
		}
		if (foundItemPrice == -1) {
			for (int i = 0; i < PSSlideStoreData.pSlideStoreSettings.characterDataList.Length; i++)
			{
				if (PSSlideStoreData.pSlideStoreSettings.characterDataList[i].itemId == invID)
				{
					foundItemPrice = PSSlideStoreData.pSlideStoreSettings.characterDataList[i].price;
					break;
				}
			}
		}
		if (foundItemPrice == -1) {
			foundItemPrice = 0.0f;
		}
		return foundItemPrice;
	}
	
	/// <summary>
	/// Same list order as GetItemPrice; a matching entry's iconName is loaded from _IconsBundleName
	/// with inCallback passed through. Each later list is tried while invIcon is still null, so a
	/// load that returns null lets the search continue; null comes back when nothing matches or
	/// nothing loads.
	/// </summary>
	public Texture GetInventoryIcon(string invID, RsResourceEventHandler inCallback)
	{
		Texture invIcon = null;
		for (int i = 0; i < PSSlideStoreData.pSlideStoreSettings.themeDataList.Length; i++)
		{
			if (PSSlideStoreData.pSlideStoreSettings.themeDataList[i].itemId == invID)
			{
				invIcon = (Texture)RsResourceManager.LoadAssetFromBundle(_IconsBundleName,
				                                                    PSSlideStoreData.pSlideStoreSettings.themeDataList[i].iconName,
				                                                    inCallback, typeof(Texture));
				break;
			}
		}
		
		if (invIcon == null) {
			for (int i = 0; i < PSSlideStoreData.pSlideStoreSettings.contentDataList.Length; i++)
			{
				if (PSSlideStoreData.pSlideStoreSettings.contentDataList[i].itemId == invID)
				{
					invIcon = (Texture)RsResourceManager.LoadAssetFromBundle(_IconsBundleName,
					                                                         PSSlideStoreData.pSlideStoreSettings.contentDataList[i].iconName,
					                                                         inCallback, typeof(Texture));
					break;
				}
			}
		}
		if (invIcon == null) {
			for (int i = 0; i < PSSlideStoreData.pSlideStoreSettings.riderDataList.Length; i++)
			{
				if (PSSlideStoreData.pSlideStoreSettings.riderDataList[i].itemId == invID)
				{
					invIcon = (Texture)RsResourceManager.LoadAssetFromBundle(_IconsBundleName,
					                                                         PSSlideStoreData.pSlideStoreSettings.riderDataList[i].iconName,
					                                                         inCallback, typeof(Texture));
					break;
				}
			}
		}
		if (invIcon == null) {
			for (int i = 0; i < PSSlideStoreData.pSlideStoreSettings.characterDataList.Length; i++)
			{
				if (PSSlideStoreData.pSlideStoreSettings.characterDataList[i].itemId == invID)
				{
					invIcon = (Texture)RsResourceManager.LoadAssetFromBundle(_IconsBundleName,
					                                                         PSSlideStoreData.pSlideStoreSettings.characterDataList[i].iconName,
					                                                         inCallback, typeof(Texture));
					break;
				}
			}
		}
		
		
		return invIcon;
	}
	
	/// <summary>
	/// string.Empty is the not-found marker: a matching entry whose itemName is empty lets the
	/// search go on into later lists, and an ID found nowhere returns string.Empty.
	/// </summary>
	public string GetInventoryName(string invID)
	{
		string lItemName = string.Empty;
		for (int i = 0; i < PSSlideStoreData.pSlideStoreSettings.themeDataList.Length; i++)
		{
			if (PSSlideStoreData.pSlideStoreSettings.themeDataList[i].itemId == invID)
			{
				lItemName = PSSlideStoreData.pSlideStoreSettings.themeDataList[i].itemName;
				break;
			}
		}
		
		if (lItemName == string.Empty) {
			for (int i = 0; i < PSSlideStoreData.pSlideStoreSettings.contentDataList.Length; i++)
			{
				if (PSSlideStoreData.pSlideStoreSettings.contentDataList[i].itemId == invID)
				{
					lItemName = PSSlideStoreData.pSlideStoreSettings.contentDataList[i].itemName;
					break;
				}
			}
		}	
		
		if (lItemName == string.Empty) {
			for (int i = 0; i < PSSlideStoreData.pSlideStoreSettings.riderDataList.Length; i++)
			{
				if (PSSlideStoreData.pSlideStoreSettings.riderDataList[i].itemId == invID)
				{
					lItemName = PSSlideStoreData.pSlideStoreSettings.riderDataList[i].itemName;
					break;
				}
			}
		}	
		if (lItemName == string.Empty) {
			for (int i = 0; i < PSSlideStoreData.pSlideStoreSettings.characterDataList.Length; i++)
			{
				if (PSSlideStoreData.pSlideStoreSettings.characterDataList[i].itemId == invID)
				{
					lItemName = PSSlideStoreData.pSlideStoreSettings.characterDataList[i].itemName;
					break;
				}
			}
		}	
		return lItemName;
	}
	
	/// <summary>
	/// Same search order and empty-string rule as GetInventoryName, over the description field.
	/// </summary>
	public string GetInventoryDesc(string invID)
	{
		string lItemDescription =string.Empty;
		for (int i = 0; i < PSSlideStoreData.pSlideStoreSettings.themeDataList.Length; i++)
		{
			if (PSSlideStoreData.pSlideStoreSettings.themeDataList[i].itemId == invID)
			{
				lItemDescription = PSSlideStoreData.pSlideStoreSettings.themeDataList[i].description;
				break;
			}
		}
		
		if (lItemDescription == string.Empty) {
			for (int i = 0; i < PSSlideStoreData.pSlideStoreSettings.contentDataList.Length; i++)
			{
				if (PSSlideStoreData.pSlideStoreSettings.contentDataList[i].itemId == invID)
				{
					lItemDescription = PSSlideStoreData.pSlideStoreSettings.contentDataList[i].description;
					break;
				}
			}	
		}
		if (lItemDescription == string.Empty) {
			for (int i = 0; i < PSSlideStoreData.pSlideStoreSettings.riderDataList.Length; i++)
			{
				if (PSSlideStoreData.pSlideStoreSettings.riderDataList[i].itemId == invID)
				{
					lItemDescription = PSSlideStoreData.pSlideStoreSettings.riderDataList[i].description;
					break;
				}
			}	
		}
		if (lItemDescription == string.Empty) {
			for (int i = 0; i < PSSlideStoreData.pSlideStoreSettings.characterDataList.Length; i++)
			{
				if (PSSlideStoreData.pSlideStoreSettings.characterDataList[i].itemId == invID)
				{
					lItemDescription = PSSlideStoreData.pSlideStoreSettings.characterDataList[i].description;
					break;
				}
			}	
		}
		return lItemDescription;
	}
	
	/// <summary>
	/// Only rider and character entries are searched for prefab names, so theme and content IDs
	/// return string.Empty.
	/// </summary>
	public string GetInventoryPrefabName(string invID)
	{
		string lPrefabName =string.Empty;
		for (int i = 0; i < PSSlideStoreData.pSlideStoreSettings.riderDataList.Length; i++)
		{
			if (PSSlideStoreData.pSlideStoreSettings.riderDataList[i].itemId == invID)
			{
				lPrefabName = PSSlideStoreData.pSlideStoreSettings.riderDataList[i].prefabName;
				break;
			}
		}
		if (lPrefabName == string.Empty) {
			for (int i = 0; i < PSSlideStoreData.pSlideStoreSettings.characterDataList.Length; i++)
			{
				if (PSSlideStoreData.pSlideStoreSettings.characterDataList[i].itemId == invID)
				{
					lPrefabName = PSSlideStoreData.pSlideStoreSettings.characterDataList[i].prefabName;
					break;
				}
			}	
		}
		return lPrefabName;
	}
	
	//Function to initiate IAP.
	public void GetProductPriceList()
	{
		// Builds the same ID array as InitializeAmazonIAP: track pieces from index 1, every
		// lesson, then the unlock-all-themes ID in the final slot.
		string[] lProductIDArr = new string[CycleGameManager.pInstance._TrackPieceData.Length + CycleGameManager.pInstance._Lessons.Length];
		int index = 0;
		for (int i = 1; i < CycleGameManager.pInstance._TrackPieceData.Length; i++) {
			lProductIDArr[index] = CycleGameManager.pInstance._TrackPieceData[i]._AppStoreID;
			index++;
		}
		
		for (int i = 0; i < CycleGameManager.pInstance._Lessons.Length; i++) {
			lProductIDArr[index] = CycleGameManager.pInstance._Lessons[i]._AppStoreID;
			index++;
		}
		lProductIDArr[index] = CycleGameManager.pInstance._UnlockAllThemes._AppStoreID;
	}
	
	public void purchaseError()
	{
	}
	
	public void purchaseCancel()
	{
	}
	
	public void purchaseSuccess()
	{
	}
	
	//Function to initialize inventory.
	public void RestorePurchases ()
	{
		// All four conditions must hold: no earlier restore recorded, not running in the editor, a
		// reachable network, and no restore already in progress. The flag is parsed with
		// bool.Parse and defaults to False when absent.
		if (!bool.Parse (PlayerPrefs.GetString (RESTORED_PURCHASES, bool.FalseString))) {
			if (!Application.isEditor) {
				if (Application.internetReachability != NetworkReachability.NotReachable) {
					if (!mRestoringPurchase) {
						// Set before GetInventory so a second billing message during the request
						// cannot start another restore.
						mRestoringPurchase = true;
						GetInventory ();
					}
				}
			}
		}
	}

	public void GetInventory(){
	}
	
	/// <summary>
	/// Maps a store product ID to an inventory ID by checking the unlock-all-themes product first,
	/// then track pieces from index 1 (their ID converted with ToString), then lessons; an unknown
	/// ID gives string.Empty.
	/// </summary>
	public string GetInventoryID(string productIdentifier)
	{
		if (productIdentifier == CycleGameManager.pInstance._UnlockAllThemes._AppStoreID) {
			return CycleGameManager.pInstance._UnlockAllThemes._InventoryID;
		}
		
		for (int i = 1; i < CycleGameManager.pInstance._TrackPieceData.Length; i++) {
			if (productIdentifier == CycleGameManager.pInstance._TrackPieceData[i]._AppStoreID) {
				return CycleGameManager.pInstance._TrackPieceData[i]._InventoryID.ToString();
			}
		}
		
		for (int i = 0; i < CycleGameManager.pInstance._Lessons.Length; i++) {
			if (productIdentifier == CycleGameManager.pInstance._Lessons[i]._AppStoreID) {
				return CycleGameManager.pInstance._Lessons[i]._InventoryID;
			}
		}
		
		return string.Empty;
	}
	
	/// <summary>
	/// Bundle and single items share one list and are checked in list order: an owned bundle
	/// returns true at once, any unowned single item returns false at once. With [a, b,
	/// buyalltopics] and only the bundle owned, a is reached first and the result is false; with
	/// the bundle listed first the result is true. An empty list, or one with every item owned,
	/// gives true.
	/// </summary>
	public bool IsAllLessonsPurchased()
	{
		for (int i = 0; i < PSSlideStoreData.pSlideStoreSettings.contentDataList.Length; i++) {
			string itemID = PSSlideStoreData.pSlideStoreSettings.contentDataList [i].itemId;
			if (itemID == _AllLessonsID) {
				if (CommonInventoryDataOffline.pInstance.IsItemPurchased (itemID)) {
					return true;
				}
			} else {
				if (!CommonInventoryDataOffline.pInstance.IsItemPurchased (itemID)) {
					return false;
				}
			}
		}
		return true;
	}
	
	/// <summary>
	/// Same order-dependent rule as IsAllLessonsPurchased, over the theme list with _AllThemesID as
	/// the bundle.
	/// </summary>
	public bool IsAllThemesPurchased()
	{
		for (int i = 0; i < PSSlideStoreData.pSlideStoreSettings.themeDataList.Length; i++) {
			string itemID = PSSlideStoreData.pSlideStoreSettings.themeDataList [i].itemId;
			if (itemID == _AllThemesID) {
				if (CommonInventoryDataOffline.pInstance.IsItemPurchased (itemID)) {
					return true;
				}
			} else {
				if (!CommonInventoryDataOffline.pInstance.IsItemPurchased (itemID)) {
					return false;
				}
			}
		}
		return true;
	}
	
	void OnProductListRequestFailed(string error)
	{
		purchaseError();
		UtDebug.Log("-----------------OnProductListRequestFailed -------------");
	}
	
	/// <summary>
	/// Gems are credited here only while UiIAP.pInstance is null. Every gems entry whose productID
	/// equals the identifier adds its quantity, so duplicate entries each add; a non-gem product
	/// adds nothing.
	/// </summary>
	public void OnPurchaseSuccessful(string productIdentifier)
	{
		purchaseSuccess();
		if (UiIAP.pInstance == null) {
			GemsData[] gemsDataArr = PSSlideStoreData.pSlideStoreSettings.gemsDataList;
			for (int i = 0; i < gemsDataArr.Length; i++) {
				if (productIdentifier.Equals (gemsDataArr[i].productID)) {
					this.pGemCount = this.pGemCount + gemsDataArr[i].quantity;
				}
			}
		}
	}
	
	/// <summary>
	/// Records the finished restore so RestorePurchases is skipped on later runs; the failure
	/// handler only clears the in-progress flag, so a later billing message can try again.
	/// </summary>
	void OnRestoreTransactionsSuccess()
	{
		PlayerPrefs.SetString (RESTORED_PURCHASES, bool.TrueString);
		mRestoringPurchase = false;
	}
	
	void OnRestoreTransactionsFailed(string error)
	{		
		mRestoringPurchase = false;		
	}
	
	/// <summary>
	/// Builds the one-button dialog only when none is open; while one exists this call is ignored,
	/// text included. The OK message goes to callbackObject, or to this object when it is null,
	/// where OnIAPDBClose can remove the dialog.
	/// </summary>
	public void ShowIAPPurchaseGenericDB(string text, string onOKMessage, GameObject callbackObject)
	{
		if (mGenericDB == null)
		{
			GameObject obj = Instantiate((GameObject)RsResourceManager.LoadAssetFromResources("PfUiGenericDB")) as GameObject;
			mGenericDB = obj.GetComponent<UiGenericDB>();
			UiInterface.SetExclusive(mGenericDB, GameSettings.pInstance._MaskTexture);
			mGenericDB.SetButtonVisibility(false, false, true, false);
			mGenericDB._MessageObject = (callbackObject != null) ? callbackObject : gameObject;
			mGenericDB._OKMessage = onOKMessage;
			mGenericDB.SetText(text);			
		}
	}
	
	/// <summary>
	/// Like the three-argument overload, but also turns on the fourth button flag and sets the
	/// message sent on close.
	/// </summary>
	public void ShowIAPPurchaseGenericDB(string text, string onOKMessage, string onCloseMessage, GameObject callbackObject)
	{
		if (mGenericDB == null)
		{
			GameObject obj = Instantiate((GameObject)RsResourceManager.LoadAssetFromResources("PfUiGenericDB")) as GameObject;
			mGenericDB = obj.GetComponent<UiGenericDB>();
			UiInterface.SetExclusive(mGenericDB, GameSettings.pInstance._MaskTexture);
			mGenericDB.SetButtonVisibility(false, false, true, true);
			mGenericDB._MessageObject = (callbackObject != null) ? callbackObject : gameObject;
			mGenericDB._OKMessage = onOKMessage;
			mGenericDB._CloseMessage = onCloseMessage;
			mGenericDB.SetText(text);
		}
	}
	
	/// <summary>
	/// Destroys the dialog, clears the field so the next Show call builds a new one, and releases
	/// the exclusive UI mask set when it opened.
	/// </summary>
	public void OnIAPDBClose()
	{
		if (mGenericDB != null)
		{
			Destroy(mGenericDB.gameObject);
		}
		mGenericDB = null;
		UiInterface.SetExclusive(null, null);
	}
	
	void OnDestroy()
	{
		if (IAPManager.pInstance != null)
		{
			IAPManager.pInstance.RemoveFromMsglist(gameObject);
		}
	}

	/// <summary>
	/// Returns the _PlayPhoneId of the first _ProductIdentifiers entry whose _GooglePlayId equals
	/// the given ID, or null when none does.
	/// </summary>
	public string GetRightProductIdentifier(string productIdentifier)
	{
		for (int i = 0; i < _ProductIdentifiers.Length; i ++)
		{
			if (_ProductIdentifiers[i]._GooglePlayId.Equals(productIdentifier))
			{				
				return _ProductIdentifiers[i]._PlayPhoneId;
			}
		}		
		
		return null;
	}
}
