using UnityEngine;

/// <summary>
/// Class to represent level up image resource data.
/// </summary>
public class UiLevelUpItemData : CoBundleItemData
{
	public UiBaseAchievements	_Menu					= null;

	public string		_PrefResName				= string.Empty;
	public string		_TextResName				= string.Empty;
	
	public int          _ItemID                     = -1;
	
	//Item being represented by this class.
	public ItemData		mItem						= null;
	
    /// <summary>
    /// The texture name comes from the first texture entry, or is empty when there is none.
    /// </summary>
    public UiLevelUpItemData(UiBaseAchievements menu, ItemData item)
	{
		mItem = item;
		string textRes = string.Empty;
		if (item.Texture != null && item.Texture.Length > 0) {
			textRes = item.Texture [0].TextureName;
		}
        
		_Menu = menu;
		this._ItemTextureData.Init(item.IconName);
		_PrefResName = item.AssetName;
		_TextResName = textRes;
		_ItemID = item.ItemID;
	}	
	
	//Function called to notify that all resources have been completely downloaded.
	public override void OnAllDownloaded()
	{
		// The base call comes first, so the menu is notified only after its handling. _Menu must
		// be set.
		base.OnAllDownloaded();
		
		//Notify the achievement class that the item is loaded.
		_Menu.OnItemLoaded(this);
	}
}

/// <summary>
/// Base class for all achievement menu classes.
/// </summary>
public class UiBaseAchievements : UiInterface
{
    //Function called when an achievement item is loaded.
    public virtual void OnItemLoaded(UiLevelUpItemData idata)
    {
    }
}
