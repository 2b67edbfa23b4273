/*
 * On start, copies the Android sandbox lite credentials onto the assigned prefab's Android
 * component, spawns a copy named PfHockeySDK, and then removes any iOS and Windows Phone
 * components from that copy.
 */
using UnityEngine;

public class KAHockeyApp : MonoBehaviour 
{
	public GameObject _HockeyAppPrefab = null;
	
	[Header("HD Version")]
	public HockeySetupData _AndroidSandbox;
	public HockeySetupData _AndroidLive;
	public HockeySetupData _IOSSandbox;
	public HockeySetupData _IOSLive;
	
	[Header("Lite Version")]
	public HockeySetupData _AndroidSandboxLite;
	public HockeySetupData _AndroidLiveLite;
	public HockeySetupData _IOSSandboxLite;
	public HockeySetupData _IOSLiveLite;

	// Use this for initialization
	private void Start () 
	{
		// Without a prefab, nothing is configured or spawned.
		if (null == _HockeyAppPrefab)
		{
			return;
		}

		// The credentials are written onto the prefab itself before it is instantiated, so the
		// spawned copy carries them.
		HockeyAppAndroid id = _HockeyAppPrefab.GetComponent<HockeyAppAndroid>();
		
		if(null != id)
		{
			id.appID = _AndroidSandboxLite.appID;
			id.secret = _AndroidSandboxLite.secret;
		}

		GameObject go = Instantiate(_HockeyAppPrefab) as GameObject;
		go.name = "PfHockeySDK";
		
		if(null != go.GetComponent<HockeyAppIOS>())
		{
			Destroy(go.GetComponent<HockeyAppIOS>());
		}
		
		if(null != go.GetComponent<HockeyAppWP8>())
		{
			Destroy(go.GetComponent<HockeyAppWP8>());
		}
	}
	
	/// <summary>
	/// Serializable, so each appID and secret pair shows as an editable group in the inspector.
	/// </summary>
	[System.Serializable]
	public class HockeySetupData
	{
		public string appID	 = "your-hockey-app-id";
		public string secret = "your-hockey-app-secret";
	}
}
