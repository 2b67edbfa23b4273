using System.Xml.Serialization;

/// <summary>
/// The more-games list: the bundle holding its screens and icons, refresh times, and the games.
/// </summary>
[XmlRoot("MoreGamesData")]
public class MoreGamesData
{
	public class GameList
	{
		[XmlArrayItem("App")]
		public App[] _AppsArray;
	}

	public string _MoreGamesAssetsPath;
	public float _AppRefreshTime;
	public float _BannerRefreshTime;
	public GameList _Game;
}
