using System;

/// <summary>
/// Loads the bundle resources of menu items, showing a loading item until they are ready.
/// </summary>
public static class CoBundleLoader
{
	public static UiItem GetLoadingItemStatic(CoBundleItemData inItemData)
	{
		throw new NotImplementedException();
	}

	public static void SetVisibleRangeStatic(UiMenu inMenu, int inStart, int inEnd)
	{
		throw new NotImplementedException();
	}
}
