using System;
using UnityEngine;

/// <summary>
/// An interface with a drop-down list (a UiDropDownMenu on the same GameObject) under a selection
/// item.
/// </summary>
public class UiDropDown : UiInterface
{
	public Color				_MaskColor		= new Color(0.5f, 0.5f, 0.5f, 0.5f);

	protected UiItem			mSelectionItem	= null;
	protected UiDropDownMenu	mDropDownMenu	= null;
	protected bool				mIsOpen			= false;

	public override void Initialize()
	{
		base.Initialize();
		mDropDownMenu = GetComponent<UiDropDownMenu>();
	}

	public virtual void OpenDropDown()
	{
		throw new NotImplementedException();
	}

	public virtual void CloseDropDown()
	{
		throw new NotImplementedException();
	}

	public virtual void ProcessDropDownSelection(UiItem item)
	{
		throw new NotImplementedException();
	}
}
