/// <summary>
/// Drawing state of an item (SetState).
/// </summary>
public enum UiItemState
{
	NORMAL,
	SELECTED
}
