/*
 * Difficulty list of the lesson menu: on Initialize it registers itself with the parent UiLessonMB
 * as mDiffSelect, and it passes only unlocked picks on to SelectedDiff.
 */
using UnityEngine;

public class UiLessonMBDiffMenu : UiMenu
{
	public string _ItemTemplateName = "txtPacketMenuItem";
	public Vector2 _LockPosition;
	public Vector2 _LockScale = new Vector2(1.0f, 1.0f);

	private UiLessonMB mMainUI;

	public override void Initialize(UiInterface parentInt)
	{
		base.Initialize(parentInt);
		mMainUI = (UiLessonMB)parentInt;
		mMainUI.mDiffSelect = this;
	}

	public override void ProcessSelected(UiItem item, int idx)
	{

		if (!mMainUI.CheckLocked(item, true))
		{
			base.ProcessSelected(item, idx);
			SetSelectedItem(item);
			mMainUI.SelectedDiff(idx);
		}
	}
}
