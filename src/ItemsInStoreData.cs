using System;
using UnityEngine;

/// <summary>
/// The stores of the item server by id (the game's store is CycleGameManager.STORE_ID).
/// </summary>
public static class ItemsInStoreData
{
	public static void Load(int inStoreID, GameObject inMsgObject)
	{
		throw new NotImplementedException("ItemsInStoreData.Load: items in store (later job)");
	}

	public static StoreData FindStore(int inStoreID)
	{
		throw new NotImplementedException("ItemsInStoreData.FindStore: items in store (later job)");
	}

	public static ItemData[] GetItems(int inStoreID)
	{
		throw new NotImplementedException("ItemsInStoreData.GetItems: items in store (later job)");
	}
}
