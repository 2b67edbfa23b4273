using UnityEngine;

/// <summary>
/// A clickable item (declared with _Type = UiItemType.BUTTON; interactive from the start).
/// </summary>
public class UiButton : UiItem
{
	// Flashing (StartFlashing): seconds between toggles, time since the last one (-1: not
	// flashing), blinks left (-1: until stopped) and the visibility it ends with.
	private float	mFlashInterval;
	private float	mFlashTimer			= -1;
	private int		mFlashCount;
	private bool	mFlashVisibleAtEnd;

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

	/// <summary>
	/// Blinks the button: its visibility toggles every interval seconds for count blinks (-1: until
	/// StopFlashing), then it is left visible or hidden as visibleAtEnd says.
	/// </summary>
	public void StartFlashing(float interval, int count, bool visibleAtEnd)
	{
		mFlashInterval		= interval;
		mFlashTimer			= 0;
		mFlashCount			= count;
		mFlashVisibleAtEnd	= visibleAtEnd;
	}

	public void StopFlashing()
	{
		mFlashTimer = -1;
		SetVisibility(mFlashVisibleAtEnd);
	}

	public override void UpdateItem()
	{
		base.UpdateItem();
		if(mFlashTimer < 0)
			return;
		mFlashTimer += Time.deltaTime;
		if(mFlashTimer < mFlashInterval)
			return;
		mFlashTimer = 0;
		SetVisibility(!IsVisible());
		// A blink ends when the button shows again.
		if(IsVisible() && mFlashCount > 0 && --mFlashCount == 0)
			StopFlashing();
	}
}
