using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The stores of the item server by id (the game's store is CycleGameManager.STORE_ID), read from
/// content RS_CONTENT/ItemsInStore&lt;id&gt;.xml (a serialized StoreData).
/// </summary>
public static class ItemsInStoreData
{
	private static Dictionary<int, StoreData> mStores = new Dictionary<int, StoreData>();

	/// <summary>
	/// Loads the store and then sends "OnStoreLoaded" (with the StoreData) to inMsgObject, if any.
	/// </summary>
	public static void Load(int inStoreID, GameObject inMsgObject)
	{
		RsResourceManager.Load("RS_CONTENT/ItemsInStore" + inStoreID + ".xml", (string inURL, RsResourceLoadEvent inEvent, float inProgress, object inFile) =>
		{
			if (inEvent != RsResourceLoadEvent.COMPLETE)
			{
				UtDebug.LogError("ItemsInStoreData: store " + inStoreID + " could not be loaded");
				return;
			}
			StoreData store = WsWebService.ServiceCall.ProcessResultValue<StoreData>((string)inFile);
			mStores[inStoreID] = store;
			if (inMsgObject != null)
			{
				inMsgObject.SendMessage("OnStoreLoaded", store, SendMessageOptions.DontRequireReceiver);
			}
		});
	}

	/// <summary>
	/// null until the store is loaded.
	/// </summary>
	public static StoreData FindStore(int inStoreID)
	{
		StoreData store;
		return mStores.TryGetValue(inStoreID, out store) ? store : null;
	}

	/// <summary>
	/// Every item of every category of the loaded store (null until it is loaded).
	/// </summary>
	public static ItemData[] GetItems(int inStoreID)
	{
		StoreData store = FindStore(inStoreID);
		if (store == null)
		{
			return null;
		}
		List<ItemData> items = new List<ItemData>();
		foreach (StoreCategoryData category in store.mCategories)
		{
			items.AddRange(category.mItems);
		}
		return items.ToArray();
	}
}
