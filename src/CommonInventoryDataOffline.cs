/*
 * Keeps an offline inventory list and a list of purchased item IDs in PairDataPlayerPrefs, loaded
 * lazily the first time pInstance or Init is touched. Inventory entries are serialized one per key
 * through ServiceCall, under a stored count. The keys carry the user ID as a prefix when one is
 * known and have no prefix for guests. Purchased IDs are stored as one pipe-joined string shared
 * by all users. Init must run before the static purchased-item methods are used, because they read
 * a list that Init creates.
 */
using UnityEngine;
using System.Collections.Generic;
using static WsWebService;

public class InvetoryItemOffline
{
	//One time Id Generated on Server for unique identifaction
	public int InventoryID;
	public int Quantity;
	public int CategoryID;
}

public class CommonInventoryDataOffline {
	
	private static CommonInventoryDataOffline mInstance;
	/// <summary>
	/// Shared by every instance; Init and ReInit replace it rather than clear it.
	/// </summary>
	private static List<InvetoryItemOffline> mUpdateList; // Holds Items that Needs to be Updated
	static bool mInitialized = false;
	public const string INVENTORY_PREFS_KEY = "INVENTORY";
	public const string INVENTORY_COUNT_PREFS_KEY = "INV_COUNT";
	
	/* Purchased Item */
	public const string PURCHASED_ITEMS_KEY = "PurchasedItems";
	static List<string> mPurchasedItems;
	
	public static CommonInventoryDataOffline pInstance
	{
		get
		{ 
			if( !mInitialized ){ Init (); }
			return mInstance; 
		}
	}
	
	public static void Init()
	{
		if( !mInitialized )
		{
			mInitialized = true;
			mInstance = new CommonInventoryDataOffline();
			mUpdateList = new List<InvetoryItemOffline>();
			LoadInventory();

			ReadPurchasedItems();
		}
	}
	
	/// <summary>
	/// Unlike Init, this runs even when already initialized and rebuilds both lists from storage
	/// under whatever UserID is current.
	/// </summary>
	public static void ReInit()
	{
		mInitialized = true;
		mInstance = new CommonInventoryDataOffline();
		mUpdateList = new List<InvetoryItemOffline>();
		LoadInventory();

		ReadPurchasedItems();
	}
	
	/// <summary>
	/// A first add creates an entry with quantity 1, and later adds of the same ID only raise the
	/// quantity. Nothing is written to storage unless save is true.
	/// </summary>
	public void AddItem(int id, bool save )
	{
		InvetoryItemOffline item = FindItem( id );
		if( item == null )
		{
			InvetoryItemOffline newItem = new InvetoryItemOffline();
			newItem.InventoryID = id;
			newItem.CategoryID = -1; // Runtime quaries doesnt has category
			newItem.Quantity = 1;
			mUpdateList.Add( newItem );
		}
		else
		{
			item.Quantity++;
		}

		if( save )
		{
			SaveInventory();
		}
	}
	
	/// <summary>
	/// Drops the whole entry whatever its quantity; an unknown ID changes nothing but is still
	/// saved when asked.
	/// </summary>
	public void RemoveItem(int id, bool save)
	{
		InvetoryItemOffline item = FindItem( id );
		if( item!= null )
		{
			mUpdateList.Remove( item );
		}
		
		if( save )
		{
			SaveInventory();
		}
	}
	
	/// <summary>
	/// Matches on the decimal text of InventoryID, so "7" finds ID 7 but "07" does not.
	/// </summary>
	public InvetoryItemOffline FindItem(string id)
	{
		foreach( InvetoryItemOffline o in mUpdateList)
		{
			if (string.Empty + o.InventoryID == id)
			return o;
		}
		return null;
	}
	
	public InvetoryItemOffline FindItem(int id)
	{
		foreach( InvetoryItemOffline o in mUpdateList)
		{
			if (o.InventoryID == id)
			return o;
		}
		return null;
	}
	
	//Community Weapons
	public int FindItemIndex(int itemID, int categoryID )
	{
		// Returns the list position of the first entry with this InventoryID, or -1 when there is
		// none.
		int index = 0;
		
		foreach( InvetoryItemOffline o in mUpdateList)
		{
			if( o.InventoryID == itemID )
			{
				return index;
			}
			++index;
		}
		return -1 ;
	}	
	
	public void SaveInventory()
	{ 
		// Example: UserID 42 with two items writes 42INV_COUNT = 2, then 42INVENTORY0 and
		// 42INVENTORY1. A guest writes INV_COUNT, INVENTORY0 and INVENTORY1. Loading stops at the
		// stored count, so keys left from an earlier, longer list are not read.
		if ( UserInfo.pInstance != null && UserInfo.pInstance.UserID != null ) 
		{
			PairDataPlayerPrefs.SetInt( UserInfo.pInstance.UserID + INVENTORY_COUNT_PREFS_KEY, mUpdateList.Count );
			
			int i = 0;
			foreach( InvetoryItemOffline o in mUpdateList )
			{
				PairDataPlayerPrefs.SetString( UserInfo.pInstance.UserID + INVENTORY_PREFS_KEY + i , ServiceCall.ProcessSendObject<InvetoryItemOffline>( o ) );
				++i;
			}				
		}
		else	//Guest Login
		{
			PairDataPlayerPrefs.SetInt( INVENTORY_COUNT_PREFS_KEY, mUpdateList.Count );
			
			int i = 0;
			foreach( InvetoryItemOffline o in mUpdateList )
			{
				PairDataPlayerPrefs.SetString( INVENTORY_PREFS_KEY + i , ServiceCall.ProcessSendObject<InvetoryItemOffline>( o ) );
				++i;
			}			
		}
		
		PairDataPlayerPrefs.Save();
	}

	/// <summary>
	/// Appends to mUpdateList, so that list must already exist; Init and ReInit create it just
	/// before this call. Entries that deserialize to null are skipped, so the list can be shorter
	/// than the stored count.
	/// </summary>
	public static void LoadInventory()
	{
		if( UserInfo.pInstance != null && UserInfo.pInstance.UserID != null )
		{
			int itemCount = PairDataPlayerPrefs.GetInt( UserInfo.pInstance.UserID + INVENTORY_COUNT_PREFS_KEY, 0 );
			
			for( int i =0 ; i<itemCount; ++i)
			{
				InvetoryItemOffline item = ServiceCall.ProcessResultValue<InvetoryItemOffline>(PairDataPlayerPrefs.GetString(UserInfo.pInstance.UserID + INVENTORY_PREFS_KEY + i ,string.Empty));
				if( item != null )
				{
					mUpdateList.Add( item );
				}
			}
		}
		else //Gues Login
		{
			int itemCount = PairDataPlayerPrefs.GetInt( INVENTORY_COUNT_PREFS_KEY, 0 );
			
			for( int i =0 ; i<itemCount; ++i)
			{
				InvetoryItemOffline item = ServiceCall.ProcessResultValue<InvetoryItemOffline>(PairDataPlayerPrefs.GetString(INVENTORY_PREFS_KEY + i, string.Empty));
				if( item != null )
				{
					mUpdateList.Add( item );
				}
			}
		}

	}	
	
	void Start () {
	}
	
	void Update () {
	}
	
	/***************** Purchased Items Methods *****************/
	public bool IsItemPurchased ( string itemID )
	{
		return mPurchasedItems.Contains( itemID );
	}
	
	/// <summary>
	/// Ignores IDs already present and writes to storage only when the list changes.
	/// </summary>
	public static void AddPurchasedItem ( string itemID )
	{	
		if( !mPurchasedItems.Contains( itemID ) )
		{
			mPurchasedItems.Add( itemID );
			SavePurchasedItems();
		}
	}
	
	static void SavePurchasedItems ()
	{
		string itemStr = string.Empty;
		// Example: items a, b and c are stored as "a|b|c"; an empty list writes nothing.
		if (mPurchasedItems.Count > 0) 
		{
			itemStr = mPurchasedItems[ 0 ];
			for (int i = 1; i < mPurchasedItems.Count; ++i)
			{
				itemStr += "|" + mPurchasedItems[ i ];
			}
			PairDataPlayerPrefs.SetString( PURCHASED_ITEMS_KEY, itemStr );
		}
	}
	
	static void ReadPurchasedItems()
	{
		mPurchasedItems = new List<string>();
		
		string itemStr = PairDataPlayerPrefs.GetString( PURCHASED_ITEMS_KEY, string.Empty );
		// Splitting the empty default yields one empty piece, which the check below discards, so
		// missing data gives an empty list.
		string[] purchasedItems = itemStr.Split('|');
		
		foreach ( string item in  purchasedItems )
		{
			if (item != string.Empty) 
			{
				mPurchasedItems.Add ( item );
			}
		}
	}
	/************** Purchased Items Methods END *************/
}
