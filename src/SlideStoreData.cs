/// <summary>
/// An item of the slide store. price is in gems (for a gem pack: in the store's currency).
/// </summary>
public class SlideStoreData
{
	public string itemId;
	public string itemName;
	public string description;
	public string iconName;
	public float price;
	public bool itemUnlocked;
}
