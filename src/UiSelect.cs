/// <summary>
/// Base of the selection screens (themes, weapons) that a UiSelectMenu fills.
/// </summary>
public class UiSelect : UiInterface
{
}
