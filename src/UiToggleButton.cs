/// <summary>
/// A two-state button (declared with _Type = UiItemType.TOGGLEBUTTON, _IsUp = starting state);
/// a click flips it before the interface hears of the click. Drawn with its state in front of
/// its text: "[x] " when down (pressed, on), "[ ] " when up; the other way round for an item whose
/// art shows the check in the up state (_CheckedWhenUp).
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

	internal override void OnClicked()
	{
		mIsUp = !mIsUp;
	}

	protected override string GetDrawnText()
	{
		return ((mIsUp == mItemInfo._CheckedWhenUp) ? "[x] " : "[ ] ") + mText;
	}
}
