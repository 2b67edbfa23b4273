/// <summary>
/// A category an item belongs to.
/// </summary>
public class ItemDataCategory
{
}
