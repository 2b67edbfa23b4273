using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player's product data on this device: the tutorials completed and the last scene played.
/// Kept in PlayerPrefs ("PRODUCT_TUTORIALS" = names joined by '|', "PRODUCT_LAST_SCENE") and, for a
/// logged-in user, on the server (GetProductData after login replaces the device's).
/// </summary>
public class ProductData
{
	private const string TUTORIALS_KEY = "PRODUCT_TUTORIALS";
	private const string LAST_SCENE_KEY = "PRODUCT_LAST_SCENE";

	public string LastScene = string.Empty;
	public List<string> Tutorials = new List<string>();

	private static ProductData mInstance = null;

	public static ProductData pInstance
	{
		get { return mInstance; }
	}

	public static void Init()
	{
		ProductData data = new ProductData();
		data.LastScene = PlayerPrefs.GetString(LAST_SCENE_KEY, string.Empty);
		string tutorials = PlayerPrefs.GetString(TUTORIALS_KEY, string.Empty);
		if (tutorials.Length > 0)
		{
			data.Tutorials.AddRange(tutorials.Split('|'));
		}
		mInstance = data;
	}

	public static bool TutorialComplete(string inTutorial)
	{
		return mInstance != null && mInstance.Tutorials.Contains(inTutorial);
	}

	public static void AddTutorial(string inTutorial)
	{
		if (mInstance == null)
		{
			Init();
		}
		if (!mInstance.Tutorials.Contains(inTutorial))
		{
			mInstance.Tutorials.Add(inTutorial);
			Save();
		}
	}

	public static void ResetTutorial()
	{
		if (mInstance == null)
		{
			Init();
		}
		mInstance.Tutorials.Clear();
		Save();
	}

	/// <summary>
	/// Takes the logged-in user's product data from the server's answer to GetProductData (a user
	/// with none on the server keeps the device's).
	/// </summary>
	public static void ServiceEventHandler(WsServiceType inType, WsServiceEvent inEvent, float inProgress, object inObject, object inUserData)
	{
		ProductData data = inObject as ProductData;
		if (inType == WsServiceType.GET_PRODUCT_DATA && inEvent == WsServiceEvent.COMPLETE && data != null)
		{
			mInstance = data;
			Save();
		}
	}

	private static void Save()
	{
		PlayerPrefs.SetString(TUTORIALS_KEY, string.Join("|", mInstance.Tutorials));
		PlayerPrefs.SetString(LAST_SCENE_KEY, mInstance.LastScene);
		PlayerPrefs.Save();
		if (UserInfo.pInstance != null && UtUtilities.IsConnectedToWWW())
		{
			WsWebService.SetProductData(mInstance, null, null);
		}
	}
}
