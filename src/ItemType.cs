namespace BELNOTEC.Framework
{
	/// <summary>
	/// Whether a purchased item is used up (gems) or kept.
	/// </summary>
	public enum ItemType
	{
		Consumable,
		NonConsumable
	}
}
