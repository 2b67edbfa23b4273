using System;
using System.Collections.Generic;

/// <summary>
/// Keeps the listeners that get touch events.
/// </summary>
public static class TouchManager
{
	private static List<object> mListeners = new List<object>();

	public static void AddListener(ITouchCallback inListener, CTouchPadBase.TouchPadDataType inLayer)
	{
		throw new NotImplementedException();
	}

	/// <summary>
	/// Any object that may have been added (a game manager or a menu) can be removed; removing one
	/// that is not a listener does nothing.
	/// </summary>
	public static void RemoveListener(object inListener)
	{
		mListeners.Remove(inListener);
	}
}
