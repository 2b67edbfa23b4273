// Stand-in for the developer tools' part of the boot scene and their prefab (Unity's editor data):
// the console's command sets (tutorial, crash reporting) on the console's object, the crash
// reporter's set-up with its prefab, and the leak overlay. No ids of a real crash-reporting service.
using UnityEngine;

public static partial class Scenes
{
	static partial void RegisterConsole()
	{
		EngineHost.RegisterAsset("PfHockeyApp", HockeyAppPrefab);
	}

	// The console's object (built by Boot, persistent) carries the components adding its commands.
	static partial void BootConsole()
	{
		GameObject console = GameObject.Find("UiConsole");
		console.AddComponent<TutorialMgrConsole>();
		console.AddComponent<HockeyAppConsole>();

		KAHockeyApp hockey = Add<KAHockeyApp>("KAHockeyApp");
		hockey._HockeyAppPrefab = (GameObject)Resources.Load("PfHockeyApp");
		hockey._AndroidSandboxLite = new KAHockeyApp.HockeySetupData { appID = "sandbox-lite-app-id", secret = "sandbox-lite-secret" };

		Add<WsDetectLeaks>("WsDetectLeaks");
	}

	// The crash-reporting SDK's prefab: one component per platform (KAHockeyApp keeps Android's).
	static Object HockeyAppPrefab()
	{
		GameObject go = new GameObject("PfHockeyApp");
		go.AddComponent<HockeyAppAndroid>();
		go.AddComponent<HockeyAppIOS>();
		go.AddComponent<HockeyAppWP8>();
		return go;
	}
}
