using System.Collections.Generic;

/// <summary>
/// Data the service has already sent, by key (e.g. "&lt;UserID&gt;_AvatarData").
/// </summary>
public static class DataCache
{
	private static Dictionary<string, object> mCache = new Dictionary<string, object>();

	public static bool Get<T>(string inKey, out T outData)
	{
		object data;
		if (mCache.TryGetValue(inKey, out data) && data is T)
		{
			outData = (T)data;
			return true;
		}
		outData = default(T);
		return false;
	}

	/// <summary>
	/// Keeps data the service sent (WsWebService).
	/// </summary>
	public static void Set(string inKey, object inData)
	{
		mCache[inKey] = inData;
	}
}
