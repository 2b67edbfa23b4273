/// <summary>
/// Data a game attaches to a ui item (UiItem.SetUserData); subclasses carry their own fields.
/// </summary>
public class UiItemUserData
{
	public int		_Index	= -1;
	public UiItem	_Item	= null;

	public UiItemUserData()
	{
	}

	public UiItemUserData(int index)
	{
		_Index = index;
	}
}
