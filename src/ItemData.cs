using System;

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

	public static void Load(int inItemID, ItemDataEventHandler inCallback, object inUserData)
	{
		throw new NotImplementedException("ItemData.Load: items of the item server (later job)");
	}

	public bool IsSubPart()
	{
		throw new NotImplementedException("ItemData.IsSubPart: items of the item server (later job)");
	}
}
