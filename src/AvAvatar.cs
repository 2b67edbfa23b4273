using System;
using UnityEngine;

/// <summary>
/// The player's avatar object and its toolbar, camera and state.
/// </summary>
public static class AvAvatar
{
	public static GameObject pObject { get; set; }
	public static GameObject pToolbar { get; set; }
	public static GameObject pAvatarCam { get; set; }
	public static AvAvatarState pState { get; set; }
	public static bool pInputEnabled { get; set; }
	public static string pStartLocation { get; set; }

	public static void PlayAnim(GameObject inObject, string inAnimName, WrapMode inWrapMode)
	{
		throw new NotImplementedException();
	}

	public static void SetPosition(Transform inTransform)
	{
		throw new NotImplementedException();
	}

	public static void SetActive(bool inActive)
	{
		throw new NotImplementedException();
	}

	public static void SetUIActive(bool inActive)
	{
		throw new NotImplementedException();
	}

	public static void SetDisplayNameVisible(bool inVisible)
	{
		throw new NotImplementedException();
	}

	public static void TeleportToObject(GameObject inObject)
	{
		throw new NotImplementedException();
	}
}
