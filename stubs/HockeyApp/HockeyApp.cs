// Stand-in for the HockeyApp crash-reporting SDK's Unity components (HockeyAppAndroid,
// HockeyAppIOS, HockeyAppWP8). No crash service is reached: the component takes the app id and
// secret KAHockeyApp sets, logs at start what it would report under, and logs each exception the
// game logs as the report it would send. It lives across scene loads, as the SDK's object does.
using UnityEngine;

public class HockeyAppAndroid : MonoBehaviour
{
	public string appID;
	public string secret;

	private void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}

	private void OnEnable()
	{
		Application.logMessageReceived += OnLog;
	}

	private void OnDisable()
	{
		Application.logMessageReceived -= OnLog;
	}

	private void Start()
	{
		Debug.Log("HockeyApp (stand-in): crash reports of " + gameObject.name + " would go to app id " + appID);
	}

	private void OnLog(string condition, string stackTrace, LogType type)
	{
		if (type == LogType.Exception)
		{
			Debug.Log("HockeyApp (stand-in): would report to app id " + appID + ": " + condition);
		}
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
