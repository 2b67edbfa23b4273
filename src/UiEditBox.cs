/*
 * Draws an editable text field for a UiItem and keeps its text, length cap and focus flag; each
 * draw that changes the text stores it and reports it to the interface's ProcessEditChanged.
 */
using UnityEngine;

/// <summary>
/// A text entry item (declared with _Type = UiItemType.EDITBOX, _MaxNumCharacters 0 = no limit),
/// drawn with GUI.TextField under its name.
/// </summary>
public class UiEditBox : UiItem
{
	protected int	mMaxNumCharacters;
	protected bool	mHasFocus;
	protected bool	mConstrainHeight;

	public UiEditBox(UiItemInfo info)
		: base(info)
	{
		mInteractive		= true;
		mMaxNumCharacters	= info._MaxNumCharacters;
		if(mText == null)
			mText = string.Empty;
	}

	public void SetMaxNumCharacters(int count)
	{
		mMaxNumCharacters = count;
		// Lowering the cap trims existing text at once, e.g. cap 3 turns "hello" into "hel"; a cap
		// of 0 or less trims nothing.
		if(count > 0 && mText != null && mText.Length > count)
			mText = mText.Substring(0, count);
	}

	public bool HasFocus()
	{
		return mHasFocus;
	}

	public void SetFocus(bool t)
	{
		mHasFocus = t;
	}

	public void SetConstrainHeight(bool t)
	{
		mConstrainHeight = t;
	}

	protected virtual string DrawField(Rect rect, string text)
	{
		if(mMaxNumCharacters > 0)
			return GUI.TextField(rect, text, mMaxNumCharacters);
		return GUI.TextField(rect, text);
	}

	public override void DrawItem(UiInterface ui, Rect rect, bool inputEnabled)
	{
		if(!mInteractive)
		{
			base.DrawItem(ui, rect, inputEnabled);
			return;
		}
		GUI.enabled = inputEnabled && !mDisabled;
		// The control name lets GUI focus calls find this field by the item's name.
		GUI.SetNextControlName(mName);
		string text = DrawField(rect, mText ?? string.Empty);
		if(text != mText)
		{
			mText = text;
			ui.ProcessEditChanged(text);
		}
	}
}
