using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Load data of a menu item whose icon and rollover come from asset bundles. A subclass fills
/// the resource names; LoadResource loads them, and OnAllDownloaded runs once every part is
/// loaded (the base puts the icon on the item and makes it clickable). It is the user data of
/// the item it loads (CoBundleLoader.GetLoadingItemStatic).
/// </summary>
public class CoBundleItemData : UiItemUserData
{
	public ResData _ItemTextureData = new ResData();
	public ResData _ItemRVOData = new ResData();
	public Texture _IconTexture;

	private bool mLoadStarted = false;
	private int mPending = 0;

	public bool pIsReady { get; protected set; }

	public UiItem GetItem()
	{
		return _Item;
	}

	public bool IsNotLoaded()
	{
		return !mLoadStarted;
	}

	/// <summary>
	/// Loads the icon and the rollover dialog (those that are named); OnAllDownloaded follows when
	/// both have come.
	/// </summary>
	public void LoadResource()
	{
		mLoadStarted = true;
		List<ResData> parts = new List<ResData>();
		foreach (ResData res in new ResData[] { _ItemTextureData, _ItemRVOData })
		{
			if (!string.IsNullOrEmpty(res._ResName))
			{
				parts.Add(res);
			}
		}
		mPending = parts.Count;
		if (mPending == 0)
		{
			pIsReady = true;
			OnAllDownloaded();
			return;
		}
		foreach (ResData res in parts)
		{
			ResData part = res;
			int split = part._ResName.LastIndexOf('/');
			RsResourceManager.LoadAssetFromBundle(part._ResName.Substring(0, split), part._ResName.Substring(split + 1),
				(string inURL, RsResourceLoadEvent inEvent, float inProgress, object inObject) =>
				{
					if (inEvent == RsResourceLoadEvent.ERROR)
					{
						UtDebug.LogError("CoBundleItemData: could not load " + inURL);
					}
					else if (inEvent == RsResourceLoadEvent.COMPLETE)
					{
						if (part == _ItemTextureData)
						{
							_IconTexture = inObject as Texture;
						}
						if (--mPending == 0)
						{
							pIsReady = true;
							OnAllDownloaded();
						}
					}
				}, (part == _ItemTextureData) ? typeof(Texture) : null);
		}
	}

	/// <summary>
	/// Every part is loaded: the item shows the icon and takes clicks.
	/// </summary>
	public virtual void OnAllDownloaded()
	{
		UiItem item = GetItem();
		if (item != null)
		{
			item.SetTexture(_IconTexture);
			item.SetInteractive(true);
		}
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
