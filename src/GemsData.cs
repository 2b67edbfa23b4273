/// <summary>
/// A gem pack sold through the app store (productID) for quantity gems.
/// </summary>
public class GemsData : SlideStoreData
{
	public string productID;
	public int quantity;
}
