using System;
using UnityEngine;

/// <summary>
/// The server's clock, against which challenge expiry dates are compared: the time the server sent
/// with its last answer, plus the time gone by since (the device's clock until the first answer).
/// </summary>
public static class ServerTime
{
	private static DateTime mServerTime = DateTime.MinValue;
	private static float mSyncedAt = 0.0f;

	public static DateTime pCurrentTime
	{
		get
		{
			if (mServerTime == DateTime.MinValue)
			{
				return DateTime.UtcNow;
			}
			return mServerTime.AddSeconds(Time.realtimeSinceStartup - mSyncedAt);
		}
	}

	/// <summary>
	/// Takes the server's time from an answer (WsWebService).
	/// </summary>
	public static void Sync(DateTime inServerTime)
	{
		mServerTime = inServerTime;
		mSyncedAt = Time.realtimeSinceStartup;
	}
}
