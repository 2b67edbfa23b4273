/// <summary>
/// UiMenu subclass with no added behavior; UiQuickLaunch finds the top-games menu by this type.
/// </summary>
public class UiQuickLaunchTopGamesMenu : UiMenu
{
}
