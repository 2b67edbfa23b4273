/// <summary>
/// Loads the string table of the device's locale (content RS_CONTENT/Locale/&lt;locale&gt;/StringTable.txt,
/// falling back to en-US) into StringTable.
/// </summary>
public static class LocaleTable
{
	private static bool mIsReady = false;

	public static bool pIsReady
	{
		get { return mIsReady; }
	}

	/// <summary>
	/// Loads once; later calls do nothing.
	/// </summary>
	public static void Init()
	{
		if (mIsReady)
		{
			return;
		}

		string locale = UtUtilities.GetLocaleLanguageV2();
		string text = null;
		if (System.IO.File.Exists(System.IO.Path.Combine(UnityEngine.Application.streamingAssetsPath, GetTablePath(locale))))
		{
			text = RsResourceManager.ReadContent(GetTablePath(locale));
		}
		else
		{
			UtDebug.Log("LocaleTable: no string table for " + locale + ", using " + LocaleData.DEFAULT_LOCALE);
			locale = LocaleData.DEFAULT_LOCALE;
			text = RsResourceManager.ReadContent(GetTablePath(locale));
		}

		if (text == null)
		{
			return;
		}

		StringTable.Load(text);
		LocaleData.SetLocale(locale);
		mIsReady = true;
		UtDebug.Log("LocaleTable: loaded strings for " + locale);
	}

	private static string GetTablePath(string inLocale)
	{
		return "RS_CONTENT/Locale/" + inLocale + "/StringTable.txt";
	}
}
