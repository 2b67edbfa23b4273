using UnityEngine;

/// <summary>
/// The user names used on this device: the logged-in parent's players, kept in PlayerPrefs
/// ("USER_NAME_LIST", names joined by '|').
/// </summary>
public static class UserNameList
{
	public static void Save()
	{
		if (LoginManager.pInstance == null || LoginManager.pInstance.pParentInfo == null || LoginManager.pInstance.pParentInfo.ChildList == null)
		{
			return;
		}
		string names = string.Empty;
		foreach (UserLoginInfo child in LoginManager.pInstance.pParentInfo.ChildList)
		{
			names += (names.Length > 0 ? "|" : string.Empty) + child.UserName;
		}
		PlayerPrefs.SetString("USER_NAME_LIST", names);
		PlayerPrefs.Save();
	}
}
