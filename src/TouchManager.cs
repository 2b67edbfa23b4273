using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Keeps the listeners that get touch events. A touch that begins (or, with no touch screen, a
/// press of the left mouse button) is passed on as OnFingerDown(finger, screen position) to each
/// listener that has that method.
/// </summary>
public static class TouchManager
{
	private static List<object> mListeners = new List<object>();
	private static GameObject mPoller;

	public static void AddListener(ITouchCallback inListener, CTouchPadBase.TouchPadDataType inLayer)
	{
		if(!mListeners.Contains(inListener))
			mListeners.Add(inListener);
		if(mPoller == null)
		{
			mPoller = new GameObject("TouchManager");
			Object.DontDestroyOnLoad(mPoller);
			mPoller.AddComponent<Poller>();
		}
	}

	/// <summary>
	/// Any object that may have been added (a game manager or a menu) can be removed; removing one
	/// that is not a listener does nothing.
	/// </summary>
	public static void RemoveListener(object inListener)
	{
		mListeners.Remove(inListener);
	}

	private static void FingerDown(int inFinger, Vector2 inPosition)
	{
		mListeners.RemoveAll(l => l is Object && (Object)l == null);
		foreach(object listener in mListeners.ToArray())
		{
			MethodInfo method = listener.GetType().GetMethod("OnFingerDown", new[] { typeof(int), typeof(Vector2) });
			if(method != null)
				method.Invoke(listener, new object[] { inFinger, inPosition });
		}
	}

	/// <summary>
	/// Reads the touches of each frame.
	/// </summary>
	public class Poller : MonoBehaviour
	{
		void Update()
		{
			if(Input.touchCount > 0)
			{
				foreach(Touch touch in Input.touches)
				{
					if(touch.phase == TouchPhase.Began)
						FingerDown(touch.fingerId, touch.position);
				}
			}
			else if(Input.GetMouseButtonDown(0))
			{
				FingerDown(0, Input.mousePosition);
			}
		}
	}
}
