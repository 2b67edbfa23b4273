using System;
using UnityEngine;

/// <summary>
/// A clickable item (declared with _Type = UiItemType.BUTTON; interactive from the start).
/// </summary>
public class UiButton : UiItem
{
	public UiButton(UiItemInfo info)
		: base(info)
	{
		mInteractive = true;
	}

	public void Initialize(GUISkin skin, float x, float y, int priority)
	{
		mItemInfo._Skin		= skin;
		mItemInfo._Position	= new Vector2(x, y);
		mItemInfo._Priority	= priority;
		mPosition			= mItemInfo._Position;
		mPriority			= priority;
	}

	public void SetSkin(GUISkin skin)
	{
		mItemInfo._Skin = skin;
	}

	public void StartFlashing(float interval, int count, bool visibleAtEnd)
	{
		throw new NotImplementedException();
	}

	public void StopFlashing()
	{
		throw new NotImplementedException();
	}
}
