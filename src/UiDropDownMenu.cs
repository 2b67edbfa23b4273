/// <summary>
/// The list of a UiDropDown (a scroll menu on the drop-down's GameObject).
/// </summary>
public class UiDropDownMenu : UiScrollMenu
{
}
