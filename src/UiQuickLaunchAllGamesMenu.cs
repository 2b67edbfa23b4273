/// <summary>
/// UiMenu subclass with no added behavior; UiQuickLaunch finds the all-games menu by this type.
/// </summary>
public class UiQuickLaunchAllGamesMenu : UiMenu
{
}
