using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using UnityEngine;

public static class UtUtilities
{
	private const string UNIQUE_ID_KEY = "UT_UNIQUE_DEVICE_ID";

	public static bool IsConnectedToWWW()
	{
		return Application.internetReachability != NetworkReachability.NotReachable;
	}

	/// <summary>
	/// The device language as a culture code such as "en-US"; "en-US" when the device names none.
	/// </summary>
	public static string GetLocaleLanguageV2()
	{
		string name = CultureInfo.CurrentUICulture.Name;
		return string.IsNullOrEmpty(name) ? LocaleData.DEFAULT_LOCALE : name;
	}

	/// <summary>
	/// An id for this device, made once and kept in PlayerPrefs.
	/// </summary>
	public static string GetUniqueID()
	{
		string id = PlayerPrefs.GetString(UNIQUE_ID_KEY, string.Empty);
		if (string.IsNullOrEmpty(id))
		{
			id = Guid.NewGuid().ToString("N");
			PlayerPrefs.SetString(UNIQUE_ID_KEY, id);
			PlayerPrefs.Save();
		}
		return id;
	}

	public static bool IsValidEmail(string inEmail)
	{
		if (string.IsNullOrEmpty(inEmail))
		{
			return false;
		}
		return Regex.IsMatch(inEmail, @"^[^@\s]+@[^@\s]+\.[^@\s]+$");
	}

	/// <summary>
	/// Shuffles the array in place (Fisher-Yates).
	/// </summary>
	public static void Shuffle<T>(T[] inArray)
	{
		for (int i = inArray.Length - 1; i > 0; i--)
		{
			int j = UnityEngine.Random.Range(0, i + 1);
			T temp = inArray[i];
			inArray[i] = inArray[j];
			inArray[j] = temp;
		}
	}

	/// <summary>
	/// A time in seconds as a clock reads it: "m:ss" ("h:mm:ss" from an hour on).
	/// </summary>
	public static string GetTimerString(int inSeconds)
	{
		TimeSpan time = TimeSpan.FromSeconds(Math.Max(inSeconds, 0));
		return (time.TotalHours >= 1 ? (int)time.TotalHours + ":" + time.Minutes.ToString("00") : time.Minutes.ToString()) + ":" + time.Seconds.ToString("00");
	}

	private static List<MonoBehaviour> mDisabledScripts = new List<MonoBehaviour>();

	/// <summary>
	/// Freezes the game behind a blocking dialog: true disables every enabled script of the loaded
	/// scenes and remembers them, false enables those again.
	/// </summary>
	public static void DisableAllScripts(bool inDisable)
	{
		if (inDisable)
		{
			foreach (MonoBehaviour script in Resources.FindObjectsOfTypeAll(typeof(MonoBehaviour)))
			{
				if (script.enabled)
				{
					script.enabled = false;
					mDisabledScripts.Add(script);
				}
			}
		}
		else
		{
			foreach (MonoBehaviour script in mDisabledScripts)
			{
				if (script != null)
				{
					script.enabled = true;
				}
			}
			mDisabledScripts.Clear();
		}
	}

	public static void LoadUserImageData(string inUserID, UiItem inItem)
	{
		// The user's picture is the user's avatar photo (a blank image named after the user: no renderer).
		inItem.SetTexture(new Texture2D(64, 64) { name = "Photo_" + inUserID });
	}

	public static void SetObjectTexture(GameObject inObject, int inMaterialIndex, Texture inTexture)
	{
		Renderer renderer = inObject.GetComponent<Renderer>();
		if (renderer != null && inMaterialIndex < renderer.materials.Length)
		{
			renderer.materials[inMaterialIndex].mainTexture = inTexture;
		}
	}
}
