using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Takes avatar photos of users for profile and friend pictures. With no renderer a photo is a
/// blank texture named after the user ("Photo_" + user ID).
/// </summary>
public class AvPhotoManager : MonoBehaviour
{
	private List<Texture> mPhotos = new List<Texture>();

	/// <summary>
	/// A photo manager on a new object of that name (the prefab's).
	/// </summary>
	public static AvPhotoManager Init(string inPrefabName)
	{
		return new GameObject(inPrefabName).AddComponent<AvPhotoManager>();
	}

	/// <summary>
	/// Gets the user's avatar (cached as "<UserID>_AvatarData"), takes the user's photo (into
	/// inTexture when given) and hands it to the callback.
	/// </summary>
	public void TakePhoto(string inUserID, Texture inTexture, AvPhotoCallback inCallback, object inUserData)
	{
		WsWebService.GetAvatarByUserID(inUserID, delegate(WsServiceType inType, WsServiceEvent inEvent, float inProgress, object inObject, object inAvatarUserData)
		{
			Texture photo = inTexture;
			if (photo == null)
			{
				photo = new Texture2D(64, 64);
				mPhotos.Add(photo);
			}
			photo.name = "Photo_" + inUserID;
			if (inCallback != null)
			{
				inCallback(photo, inUserData);
			}
		}, null);
	}

	public void TakePhotoUI(string inUserID, AvPhotoCallback inCallback, UiItem inItem)
	{
		TakePhoto(inUserID, null, inCallback, inItem);
	}

	/// <summary>
	/// Frees the photos taken.
	/// </summary>
	public void DestroyLiveShot()
	{
		foreach (Texture photo in mPhotos)
		{
			Destroy(photo);
		}
		mPhotos.Clear();
	}
}
