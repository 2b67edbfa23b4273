using System;
using UnityEngine;

/// <summary>
/// An interface with a drop-down list (a UiDropDownMenu on the same GameObject) under a selection
/// item ("Selection"): clicking the selection item opens or closes the list, clicking a row of the
/// list selects it.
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
		mSelectionItem = FindItem("Selection");
	}

	public virtual void OpenDropDown()
	{
		mIsOpen = true;
		if (mDropDownMenu != null)
		{
			mDropDownMenu.SetVisibility(true);
		}
	}

	public virtual void CloseDropDown()
	{
		mIsOpen = false;
		if (mDropDownMenu != null)
		{
			mDropDownMenu.SetVisibility(false);
		}
	}

	public virtual void ProcessDropDownSelection(UiItem item)
	{
		if (mSelectionItem != null)
		{
			mSelectionItem.SetText(item.GetText());
		}
		CloseDropDown();
	}

	public override void ProcessClicked(UiItem item)
	{
		base.ProcessClicked(item);
		if (item != null && item == mSelectionItem)
		{
			if (mIsOpen)
			{
				CloseDropDown();
			}
			else
			{
				OpenDropDown();
			}
		}
		else if (mDropDownMenu != null && item != null && item.pInterface == mDropDownMenu)
		{
			ProcessDropDownSelection(item);
		}
	}
}
