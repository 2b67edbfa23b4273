// Stand-in for the HockeyApp crash-reporting SDK's Unity components (HockeyAppAndroid,
// HockeyAppIOS, HockeyAppWP8). No crash service is reached: the Android component takes the app id
// and secret KAHockeyApp sets and logs each exception the game logs as the report it would send.
// It lives across scene loads, as the SDK's object does.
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
}

public class HockeyAppWP8 : MonoBehaviour
{
}
