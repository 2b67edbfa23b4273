/// <summary>
/// UiMenu subclass with no added behavior; UiQuickLaunch finds the new-games menu by this type.
/// </summary>
public class UiQuickLaunchNewGamesMenu : UiMenu
{
}
