using System;
using UnityEngine;

public delegate void NtNotificationReceivedHandler(NtNotification inNotification);
public delegate void NtNotificationErrorHandler(object inError);

/// <summary>
/// Push notifications: the handlers for received notifications and errors, and the id of this app
/// install (made once by RegisterAppInstall and kept in PlayerPrefs "NT_APP_INSTALL_ID").
/// </summary>
public static class NtNotificationManager
{
	private const string INSTALL_ID_KEY = "NT_APP_INSTALL_ID";

	private static string mInstallID = null;

	public static NtNotificationReceivedHandler pNotificationReceievedHandler { get; set; }

	public static NtNotificationErrorHandler pNotificationErrorHandler { get; set; }

	public static string pInstallID
	{
		get { return mInstallID; }
	}

	/// <summary>
	/// Gives this install its id (kept across runs). No push service is reached from this build.
	/// </summary>
	public static void RegisterAppInstall()
	{
		string id = PlayerPrefs.GetString(INSTALL_ID_KEY, string.Empty);
		if (string.IsNullOrEmpty(id))
		{
			id = Guid.NewGuid().ToString();
			PlayerPrefs.SetString(INSTALL_ID_KEY, id);
			PlayerPrefs.Save();
		}
		mInstallID = id;
		UtDebug.Log("NtNotificationManager: app install id " + mInstallID);
	}
}
