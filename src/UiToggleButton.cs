using UnityEngine;

/// <summary>
/// A two-state button (declared with _Type = UiItemType.TOGGLEBUTTON, _IsUp = starting state);
/// a click flips it before the interface hears of the click. Drawn with its state in front of
/// its text: "[x] " when up (on), "[ ] " when down.
/// </summary>
public class UiToggleButton : UiButton
{
	public bool mIsUp;

	public UiToggleButton(UiItemInfo info)
		: base(info)
	{
		mIsUp = info._IsUp;
	}

	public bool IsUp()
	{
		return mIsUp;
	}

	public void SetStateUp(bool t)
	{
		mIsUp = t;
	}

	internal void Toggle()
	{
		mIsUp = !mIsUp;
	}

	public override void DrawItem(UiInterface ui, Rect rect, bool inputEnabled)
	{
		GUI.enabled = inputEnabled && !mDisabled;
		GUI.SetNextControlName(mName);
		string text = (mIsUp ? "[x] " : "[ ] ") + mText;
		if(mInteractive)
			ui.OnItemInput(this, GUI.RepeatButton(rect, text));
		else
			GUI.Label(rect, text);
	}
}
