using System.Xml.Serialization;

/// <summary>
/// The product's identity for the game server, read from content RS_CONTENT/ProductConfig.xml
/// by Init. ConsolePassword is the console's password (empty: no password ships, the console
/// stays locked).
/// </summary>
[XmlRoot("ProductConfig")]
public class ProductConfig
{
	public string ApiKey = string.Empty;
	public string Secret = string.Empty;
	public string ConsolePassword = string.Empty;

	private static ProductConfig mInstance = null;
	private static string mToken = null;

	public static ProductConfig pInstance
	{
		get { return mInstance; }
	}

	public static bool pIsReady
	{
		get { return mInstance != null; }
	}

	public static string pApiKey
	{
		get { return (mInstance != null) ? mInstance.ApiKey : null; }
	}

	public static string pSecret
	{
		get { return (mInstance != null) ? mInstance.Secret : null; }
	}

	/// <summary>
	/// The token of the logged-in child, set after login.
	/// </summary>
	public static string pToken
	{
		get { return mToken; }
		set { mToken = value; }
	}

	/// <summary>
	/// Reads the config once; later calls do nothing.
	/// </summary>
	public static void Init()
	{
		if (mInstance == null)
		{
			mInstance = WsWebService.ServiceCall.ProcessResultValue<ProductConfig>(RsResourceManager.ReadContent("RS_CONTENT/ProductConfig.xml"));
		}
	}
}
