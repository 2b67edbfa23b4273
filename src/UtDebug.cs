using UnityEngine;

/// <summary>
/// Game logging. A message given a level is printed only when the level is at most _Level (set by
/// the console "Debug" command); a message with no level is always printed. _Mask holds the
/// console's "DebugMask" bits.
/// </summary>
public static class UtDebug
{
	public static int _Level = 0;
	public static uint _Mask = 0xFFFFFFFF;

	public static void Log(object inMessage)
	{
		Debug.Log(inMessage);
	}

	public static void Log(object inMessage, int inLevel)
	{
		if (inLevel <= _Level)
		{
			Debug.Log(inMessage);
		}
	}

	public static void LogWarning(object inMessage)
	{
		Debug.LogWarning(inMessage);
	}

	public static void LogError(object inMessage)
	{
		Debug.LogError(inMessage);
	}
}
