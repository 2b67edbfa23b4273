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
	/// <summary>
	/// The item this one is a part of (0: a whole item of its own).
	/// </summary>
	public int ParentItemID;

	public static void Load(int inItemID, ItemDataEventHandler inCallback, object inUserData)
	{
		throw new NotImplementedException("ItemData.Load: items of the item server (later job)");
	}

	public bool IsSubPart()
	{
		return ParentItemID != 0;
	}
}
