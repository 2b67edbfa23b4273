using System;
using UnityEngine;

/// <summary>
/// Frames of one animation of a UiAnim2D.
/// </summary>
[Serializable]
public class UiAnimInfo
{
	public string		_Name;
	public Texture[]	_Bitmaps;
	public int			_Length;

	public UiAnimInfo Clone()
	{
		UiAnimInfo info = (UiAnimInfo)MemberwiseClone();
		if(_Bitmaps != null)
			info._Bitmaps = (Texture[])_Bitmaps.Clone();
		return info;
	}
}
