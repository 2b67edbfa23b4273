using System;
using UnityEngine;

/// <summary>
/// Base of the profile's choice menus (gender, country, mood, favourites): a menu at _Pos with
/// up/down arrow buttons.
/// </summary>
public class UiProfileMenuBase : UiMenu
{
	public Vector2 _Pos;

	protected UiItem mUpBtn;
	protected UiItem mDnBtn;

	public override void Initialize(UiInterface parentUI)
	{
		throw new NotImplementedException();
	}
}
