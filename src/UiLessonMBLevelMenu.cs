/*
 * Level list of the lesson menu: it registers itself as the parent's mLevelSelect on Initialize
 * and forwards only unlocked picks, marked selected, to SelectedLevel.
 */
using UnityEngine;

public class UiLessonMBLevelMenu : UiMenu
{
	public string _ItemTemplateName = "txtPacketMenuItem";
	public Vector2 _LockPosition;
	public Vector2 _LockScale = new Vector2(1.0f, 1.0f);

	private UiLessonMB mMainUI;

	public override void Initialize(UiInterface parentInt)
	{
		base.Initialize(parentInt);
		mMainUI = (UiLessonMB)parentInt;
		mMainUI.mLevelSelect = this;
	}

	public override void ProcessSelected(UiItem item, int idx)
	{
		if (!mMainUI.CheckLocked(item, true))
		{
			base.ProcessSelected(item, idx);
			SetSelectedItem(item);
			mMainUI.SelectedLevel(idx);
		}
	}
}
