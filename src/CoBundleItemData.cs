using System;
using UnityEngine;

/// <summary>
/// Load data of a menu item whose icon and rollover come from asset bundles. A subclass fills
/// the resource names; OnAllDownloaded runs once every part is loaded. It is the user data of
/// the item it loads.
/// </summary>
public class CoBundleItemData : UiItemUserData
{
	public ResData _ItemTextureData = new ResData();
	public ResData _ItemRVOData = new ResData();
	public Texture _IconTexture;

	public bool pIsReady { get; protected set; }

	public UiItem GetItem()
	{
		throw new NotImplementedException();
	}

	public bool IsNotLoaded()
	{
		throw new NotImplementedException();
	}

	public void LoadResource()
	{
		throw new NotImplementedException();
	}

	public virtual void OnAllDownloaded()
	{
		throw new NotImplementedException();
	}

	/// <summary>
	/// One resource of the item, named "bundle/asset" (empty when the item has none).
	/// </summary>
	public class ResData
	{
		public string _ResName = string.Empty;

		public void Init(string inResName)
		{
			_ResName = inResName;
		}
	}
}
