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
		: base(new UiItemInfo())
	{
		mItemInfo._Type		= UiItemType.TEXT;
		mItemInfo._Skin		= skin;
		mItemInfo._Text		= text;
		mItemInfo._TextRect	= textRect;
		mItemInfo._Position	= new Vector2(x, y);
		mItemInfo._Priority	= priority;
		mText				= text;
		mPosition			= mItemInfo._Position;
		mPriority			= priority;
	}
}
