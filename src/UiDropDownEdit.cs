/// <summary>
/// A drop-down whose selection item is an edit box (its edits reach ProcessEditChanged).
/// </summary>
public class UiDropDownEdit : UiDropDown
{
}
