/// <summary>
/// A two-state button (declared with _Type = UiItemType.TOGGLEBUTTON, _IsUp = starting state);
/// a click flips it before the interface hears of the click.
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
}
