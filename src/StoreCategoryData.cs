/// <summary>
/// A category of a store and its items.
/// </summary>
public class StoreCategoryData
{
	public ItemData[] mItems;
}
