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

	/// <summary>
	/// Plays the named clip of the object's Animation (on it or a child) with the wrap mode; an
	/// object without that clip keeps what it plays.
	/// </summary>
	public static void PlayAnim(GameObject inObject, string inAnimName, WrapMode inWrapMode)
	{
		Animation anim = inObject.GetComponentInChildren<Animation>();
		if(anim == null || string.IsNullOrEmpty(inAnimName) || anim[inAnimName] == null)
			return;
		anim[inAnimName].wrapMode = inWrapMode;
		anim.CrossFade(inAnimName, 0.2f);
	}

	/// <summary>
	/// Puts the avatar where the marker is, facing as it does.
	/// </summary>
	public static void SetPosition(Transform inTransform)
	{
		pObject.transform.position = inTransform.position;
		pObject.transform.rotation = inTransform.rotation;
	}

	/// <summary>
	/// Shows or hides the avatar object (where the scene has one).
	/// </summary>
	public static void SetActive(bool inActive)
	{
		if (pObject != null)
			pObject.SetActive(inActive);
	}

	/// <summary>
	/// Shows or hides the avatar's toolbar (where the scene has one) while a full-screen UI is up.
	/// </summary>
	public static void SetUIActive(bool inActive)
	{
		if (pToolbar != null)
			pToolbar.SetActive(inActive);
	}

	/// <summary>
	/// Shows or hides the name over the avatar (its TextMesh, where the avatar has one).
	/// </summary>
	public static void SetDisplayNameVisible(bool inVisible)
	{
		if (pObject == null)
			return;
		foreach (TextMesh displayName in pObject.GetComponentsInChildren<TextMesh>(true))
			displayName.gameObject.SetActive(inVisible);
	}

	/// <summary>
	/// Puts the avatar (where the scene has one) at the object, e.g. a game's start marker.
	/// </summary>
	public static void TeleportToObject(GameObject inObject)
	{
		if (pObject != null)
			SetPosition(inObject.transform);
	}
}
