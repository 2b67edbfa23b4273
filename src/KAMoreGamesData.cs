using System.IO;
using System.Xml.Serialization;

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
		if (mMoreGamesData != null)
		{
			return;
		}

		string xml = RsResourceManager.ReadContent("RS_CONTENT/MoreGames.xml");
		if (xml == null)
		{
			return;
		}

		using (StringReader reader = new StringReader(xml))
		{
			mMoreGamesData = (MoreGamesData)new XmlSerializer(typeof(MoreGamesData)).Deserialize(reader);
		}
	}
}
