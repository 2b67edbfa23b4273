using System.Xml.Serialization;

/// <summary>
/// Per-product key/value settings (store keys ...), read from content RS_CONTENT/ProductSettings.xml
/// on first use.
/// </summary>
[XmlRoot("ProductSettings")]
public class ProductSettings
{
	public class KeyValue
	{
		[XmlAttribute] public string Key;
		[XmlAttribute] public string Value;
	}

	[XmlArrayItem("KeyValue")]
	public KeyValue[] CustomKeyValues;

	private static ProductSettings mInstance = null;

	public static ProductSettings pInstance
	{
		get
		{
			if (mInstance == null)
			{
				mInstance = WsWebService.ServiceCall.ProcessResultValue<ProductSettings>(RsResourceManager.ReadContent("RS_CONTENT/ProductSettings.xml"));
			}
			return mInstance;
		}
	}

	/// <summary>
	/// The value of the key, or null when it is not set.
	/// </summary>
	public string GetCustomKeyValue(string inKey)
	{
		if (CustomKeyValues != null)
		{
			foreach (KeyValue pair in CustomKeyValues)
			{
				if (pair.Key == inKey)
				{
					return pair.Value;
				}
			}
		}
		return null;
	}
}
