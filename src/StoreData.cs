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
	public StoreCategoryData[] mCategories;

	/// <summary>
	/// null when the store has no such category.
	/// </summary>
	public StoreCategoryData FindCategoryData(int inCategoryID)
	{
		foreach (StoreCategoryData category in mCategories)
		{
			if (category.mCategoryID == inCategoryID)
			{
				return category;
			}
		}
		return null;
	}

	/// <summary>
	/// null when no category of the store holds the item.
	/// </summary>
	public ItemData FindItem(int inItemID)
	{
		foreach (StoreCategoryData category in mCategories)
		{
			foreach (ItemData item in category.mItems)
			{
				if (item.ItemID == inItemID)
				{
					return item;
				}
			}
		}
		return null;
	}
}
