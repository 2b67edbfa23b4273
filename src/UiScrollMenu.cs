using UnityEngine;

/// <summary>
/// A menu scrolled a row at a time (Scroll / SetTopItemIdx) or by a swipe. Scene data as UiMenu,
/// plus _ItemRect (the row rectangle of its items).
/// </summary>
public class UiScrollMenu : UiMenu
{
	public Rect		_ItemRect;

	protected bool	mDragging		= false;
	protected bool	mSwipeDisabled	= false;

	public void Scroll(int dir)
	{
		int top = mTopItemIdx;
		SetTopItemIdx(mTopItemIdx + dir);
		if(top != mTopItemIdx)
			OnScrolled(dir);
	}

	public bool IsDragging()
	{
		return mDragging;
	}

	public void DisableSwipe(bool t)
	{
		mSwipeDisabled = t;
	}

	/// <summary>
	/// Back to the first page with nothing selected.
	/// </summary>
	public virtual void ResetMenu()
	{
		SetSelectedItem(null);
		SetTopItemIdx(0);
	}
}
