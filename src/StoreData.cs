using System;

public enum StoreItemType
{
	WEAPON,
	Vehicle,
	Character,
	Cycle,
	Lesson,
	LESSON_PACK
}

/// <summary>
/// A store of the item server: its categories with their items.
/// </summary>
public class StoreData
{
	public int mID;

	public StoreCategoryData FindCategoryData(int inCategoryID)
	{
		throw new NotImplementedException("StoreData.FindCategoryData: items in store (later job)");
	}

	public ItemData FindItem(int inItemID)
	{
		throw new NotImplementedException("StoreData.FindItem: items in store (later job)");
	}
}
