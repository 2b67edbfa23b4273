/*
 * Serializable data records for store entries: display data and cost for items, a coin count for
 * gold packs, and app-store-to-inventory ID pairs.
 */
using UnityEngine;

[System.Serializable]
public class GoldItem : StoreItem
{
		public int _NumberOfCoins;
}

[System.Serializable]
public class AppStoreItem
{
	public string _AppStoreID;
	public string _InventoryID;
}

[System.Serializable]
public class StoreItem
{

	public Texture _Icon;
	public string _Cost;
	public LocaleString _Description;
	public LocaleString _Title;
	public string _AppStoreID;
}
