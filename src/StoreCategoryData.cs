/// <summary>
/// A category of a store and its items.
/// </summary>
public class StoreCategoryData
{
	public int mCategoryID;
	public ItemData[] mItems;
}
