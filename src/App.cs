using System.Xml.Serialization;

/// <summary>
/// A game of the more-games list: name, icons cycling on the button (_AnimIcons, assets of the
/// more-games bundle), banner, store icon and store links.
/// </summary>
public class App
{
	public class AnimIcons
	{
		[XmlArrayItem("IconName")]
		public string[] _IconNames;
	}

	public class StoreURLs
	{
		public string _iOSStorePath;
		public string _GoogleStorePath;
		public string _AmazonStorePath;
		public string _VerizonStorePath;
	}

	public string _AppName;
	public AnimIcons _AnimIcons;
	public float _IconRefreshSpeed;
	public string _Banner;
	public string _StoreIcon;
	public StoreURLs _StoreURLS;
}
