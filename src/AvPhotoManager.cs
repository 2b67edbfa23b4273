using System;
using UnityEngine;

/// <summary>
/// Takes avatar photos of users for profile and friend pictures.
/// </summary>
public class AvPhotoManager : MonoBehaviour
{
	public static AvPhotoManager Init(string inPrefabName)
	{
		throw new NotImplementedException();
	}

	public void TakePhoto(string inUserID, Texture inTexture, AvPhotoCallback inCallback, object inUserData)
	{
		throw new NotImplementedException();
	}

	public void TakePhotoUI(string inUserID, AvPhotoCallback inCallback, UiItem inItem)
	{
		throw new NotImplementedException();
	}

	public void DestroyLiveShot()
	{
		throw new NotImplementedException();
	}
}
