/// <summary>
/// Holds a lesson menu entry's locked flag and parent and child texts.
/// </summary>
public class LessonMenuItemData : UiItemUserData
{
    public bool pLocked;
    public string pParentText = string.Empty;

    public string pChildText = string.Empty;
}
