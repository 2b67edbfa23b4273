/// <summary>
/// Loads the bundle resources of menu items, showing a loading item until they are ready.
/// </summary>
public static class CoBundleLoader
{
	/// <summary>
	/// The item that stands for the data until its resources are loaded (named after its icon,
	/// not clickable until then); the data is its user data.
	/// </summary>
	public static UiItem GetLoadingItemStatic(CoBundleItemData inItemData)
	{
		string name = inItemData._ItemTextureData._ResName;
		UiItem item = new UiItem();
		item.SetName(name.Substring(name.LastIndexOf('/') + 1));
		item.SetInteractive(false);
		item.SetUserData(inItemData);
		return item;
	}

	/// <summary>
	/// Starts loading the items of the menu from inStart on (inCount of them) that are not loaded.
	/// </summary>
	public static void SetVisibleRangeStatic(UiMenu inMenu, int inStart, int inCount)
	{
		for (int i = inStart; i < inStart + inCount; i++)
		{
			UiItem item = inMenu.FindItemAt(i);
			CoBundleItemData data = (item != null) ? item.GetUserData() as CoBundleItemData : null;
			if (data != null && data.IsNotLoaded())
			{
				data.LoadResource();
			}
		}
	}
}
