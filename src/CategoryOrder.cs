/// <summary>
/// The 1-based place of a store tab; the list is in tab order gems, characters, riders, themes, content.
/// </summary>
public class CategoryOrder
{
	public int position;
}
