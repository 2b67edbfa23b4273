/// <summary>
/// The more-games list (MoreGamesData), read from content RS_CONTENT/MoreGames.xml by Init.
/// </summary>
public static class KAMoreGamesData
{
	private static MoreGamesData mMoreGamesData = null;

	public static bool pIsReady
	{
		get { return mMoreGamesData != null; }
	}

	public static MoreGamesData pMoreGamesData
	{
		get { return mMoreGamesData; }
	}

	public static void Init()
	{
		if (mMoreGamesData == null)
		{
			mMoreGamesData = WsWebService.ServiceCall.ProcessResultValue<MoreGamesData>(RsResourceManager.ReadContent("RS_CONTENT/MoreGames.xml"));
		}
	}
}
