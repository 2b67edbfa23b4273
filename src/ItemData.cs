using System;
using System.IO;
using UnityEngine;

public delegate void ItemDataEventHandler(int inItemID, ItemData inItem, object inUserData);

/// <summary>
/// An item of the item server: names, icon, asset, textures, rollover dialog.
/// </summary>
public class ItemData
{
	/// <summary>
	/// The rollover dialog of an item: the bundle and the dialog asset in it.
	/// </summary>
	public class ItemRollover
	{
		public string Bundle;
		public string DialogName;
	}

	public class ItemTexture
	{
		public string TextureName;
	}

	public int ItemID;
	public string ItemName;
	public string Description;
	public string IconName;
	public string AssetName;
	public bool Locked;
	public ItemDataCategory[] Category;
	public ItemRollover Rollover;
	public ItemTexture[] Texture;
	/// <summary>
	/// The item this one is a part of (0: a whole item of its own).
	/// </summary>
	public int ParentItemID;

	/// <summary>
	/// Looks the item up among the items of the item server's stores (content
	/// RS_CONTENT/ItemsInStore&lt;id&gt;.xml) and calls back with it (null: no store has it).
	/// </summary>
	public static void Load(int inItemID, ItemDataEventHandler inCallback, object inUserData)
	{
		ItemData found = null;
		foreach (string store in Directory.GetFiles(Path.Combine(Application.streamingAssetsPath, "RS_CONTENT"), "ItemsInStore*.xml"))
		{
			foreach (StoreCategoryData category in WsWebService.ServiceCall.ProcessResultValue<StoreData>(RsResourceManager.ReadContent("RS_CONTENT/" + Path.GetFileName(store))).mCategories)
			{
				found = found ?? Array.Find(category.mItems, item => item.ItemID == inItemID);
			}
		}
		inCallback(inItemID, found, inUserData);
	}

	public bool IsSubPart()
	{
		return ParentItemID != 0;
	}
}
