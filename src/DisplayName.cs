/// <summary>
/// One part of a display name (first, second or third) that a child can pick.
/// </summary>
public class DisplayName
{
	public int? DisplayNameID;
	public string Name;
	public int? Ordinal;
}
