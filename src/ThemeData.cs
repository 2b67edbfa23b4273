/// <summary>
/// A track theme; itemId is the theme's inventory id.
/// </summary>
public class ThemeData : SlideStoreData
{
}
