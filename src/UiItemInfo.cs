using System;
using UnityEngine;

/// <summary>
/// Kind of a declared item: decides which UiItem class the interface builds for it.
/// </summary>
public enum UiItemType
{
	ITEM,
	BUTTON,
	TOGGLEBUTTON,
	TEXT,
	EDITBOX,
	PASSWORDBOX,
	SLIDERBAR,
	ANIM2D
}

/// <summary>
/// Scene/prefab data of one item (what the inspector holds): an interface lists these in its
/// _ItemInfo array and builds a UiItem (UiItem.mItemInfo) from each when it wakes up.
/// </summary>
[Serializable]
public class UiItemInfo
{
	public string		_Name			= string.Empty;
	public UiItemType	_Type			= UiItemType.ITEM;
	public string		_Text			= string.Empty;
	public int			_TextID			= 0;
	public Texture		_Bitmap			= null;
	public GUISkin		_Skin			= null;
	public Rect			_TextRect;
	public Vector2		_Position;
	public int			_Priority		= 0;
	public bool			_Visible		= true;
	public bool			_Disabled		= false;
	public bool			_Interactive	= false;
	public bool			_IsUp			= true;
	/// <summary>A toggle whose art shows the check in the up state (most show it pressed, down).</summary>
	public bool			_CheckedWhenUp	= false;
	public int			_MaxNumCharacters = 0;
	public UiAnimInfo[]	_AnimInfo		= null;
	public UiItemInfo[]	_Children		= null;

	/// <summary>
	/// Deep copy (children and anim frames copied too), used when an item is duplicated.
	/// </summary>
	public UiItemInfo Clone()
	{
		UiItemInfo info = (UiItemInfo)MemberwiseClone();
		if(_AnimInfo != null)
		{
			info._AnimInfo = new UiAnimInfo[_AnimInfo.Length];
			for(int i = 0; i < _AnimInfo.Length; i++)
				info._AnimInfo[i] = _AnimInfo[i] == null ? null : _AnimInfo[i].Clone();
		}
		if(_Children != null)
		{
			info._Children = new UiItemInfo[_Children.Length];
			for(int i = 0; i < _Children.Length; i++)
				info._Children[i] = _Children[i] == null ? null : _Children[i].Clone();
		}
		return info;
	}
}
