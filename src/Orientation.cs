/*
 * Switches the screen between portrait and landscape-left through a scene instance that Awake
 * registers as pInstance, and keeps a static list of listener components in which each appears at
 * most once.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Screen orientation switching; listeners are told of orientation changes.
/// </summary>
public class Orientation : MonoBehaviour
{
	private static Orientation mInstance = null;
	private static List<MonoBehaviour> mListeners = new List<MonoBehaviour>();

	public static Orientation pInstance
	{
		get { return mInstance; }
	}

	private void Awake()
	{
		mInstance = this;
	}

	public static void AddListener(MonoBehaviour inListener)
	{
		// Null listeners and ones already in the list are skipped, so adding the same component
		// twice leaves a single entry.
		if (inListener != null && !mListeners.Contains(inListener))
		{
			mListeners.Add(inListener);
		}
	}

	public void SetPortrait()
	{
		Screen.orientation = ScreenOrientation.Portrait;
	}

	public void SetLandscape()
	{
		Screen.orientation = ScreenOrientation.LandscapeLeft;
	}
}
