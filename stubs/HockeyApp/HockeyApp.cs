// Stand-in for the HockeyApp crash-reporting SDK's Unity components (HockeyAppAndroid,
// HockeyAppIOS, HockeyAppWP8). No crash service is reached: the component takes the app id and
// secret KAHockeyApp sets and logs, at start, what it would report under.
using UnityEngine;

public class HockeyAppAndroid : MonoBehaviour
{
	public string appID;
	public string secret;

	private void Start()
	{
		Debug.Log("HockeyApp (stand-in): crash reports of " + gameObject.name + " would go to app id " + appID);
	}
}

public class HockeyAppIOS : MonoBehaviour
{
	private void Start()
	{
		Debug.Log("HockeyApp iOS (stand-in): crash reports would be sent from " + gameObject.name);
	}
}

public class HockeyAppWP8 : MonoBehaviour
{
	private void Start()
	{
		Debug.Log("HockeyApp WP8 (stand-in): crash reports would be sent from " + gameObject.name);
	}
}
