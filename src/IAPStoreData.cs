/// <summary>
/// The app store products of the game, by category.
/// </summary>
public class IAPStoreData
{
	public IAPItemCategory[] CategoryData;

	/// <summary>
	/// The category of the product; Gem when no category holds it.
	/// </summary>
	public IAPCategoryType GetIAPCategoryType(string inProductID)
	{
		if (CategoryData != null)
		{
			foreach (IAPItemCategory category in CategoryData)
			{
				if (category.ItemDataList == null)
				{
					continue;
				}
				foreach (IAPItemData item in category.ItemDataList)
				{
					if (item.AppStoreID == inProductID)
					{
						return category.CategoryType;
					}
				}
			}
		}
		return IAPCategoryType.Gem;
	}
}
