using UnityEngine.Purchasing;

/// <summary>
/// A product of the app store: its id, price text, product type, and whether the store offers it.
/// PurchaseType 0 is a product bought through the app store.
/// </summary>
public class IAPItemData
{
	public string AppStoreID;
	public string FormattedPrice;
	public bool ItemAvailable;
	public ProductType ItemType;
	public int PurchaseType = 0;
}
