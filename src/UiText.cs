using UnityEngine;

/// <summary>
/// A text item (declared with _Type = UiItemType.TEXT); drawn as a label unless made interactive.
/// </summary>
public class UiText : UiItem
{
	public UiText(UiItemInfo info)
		: base(info)
	{
	}

	public UiText(GUISkin skin, string text, float x, float y, Rect textRect, int priority)
		: base(new UiItemInfo { _Type = UiItemType.TEXT, _Skin = skin, _Text = text, _TextRect = textRect,
			_Position = new Vector2(x, y), _Priority = priority })
	{
	}
}
