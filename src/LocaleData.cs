/// <summary>
/// The locale the game runs in ("en-US" ...), known once LocaleTable.Init has chosen it.
/// </summary>
public static class LocaleData
{
	public const string DEFAULT_LOCALE = "en-US";

	private static string mLocale = null;

	public static bool pIsReady
	{
		get { return mLocale != null; }
	}

	public static string pLocale
	{
		get { return mLocale; }
	}

	public static void SetLocale(string inLocale)
	{
		mLocale = inLocale;
	}
}
