using BELNOTEC.Framework;

/// <summary>
/// A store purchase as the game server validates it.
/// </summary>
public class Receipt
{
	public string ItemID;
	public ItemType ItemTypeID;
	public int Quantity;
	public string Signature;
	public string ThirdPartyUserID;
	public string TransactionID;
	public string UniqueID;
	public string VendorReceipt;
}
