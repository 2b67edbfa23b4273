/// <summary>
/// UiMenu subclass with no added behavior; UiQuickLaunch finds the featured menu by this type.
/// </summary>
public class UiQuickLaunchFeaturedGamesMenu : UiMenu
{
}
