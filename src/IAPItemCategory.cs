/// <summary>
/// Groups app store items under a category type for IAPStoreData lookups.
/// </summary>
public enum IAPCategoryType
{
	Gem,
	NON_CONSUMABLE_TYPE
}

public class IAPItemCategory
{
	public IAPCategoryType CategoryType;
	public IAPItemData[] ItemDataList;
}
