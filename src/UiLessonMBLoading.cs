/*
 * Wait screen that UiLessonMB shows once a selection is done. On Initialize it finds the
 * UiLessonMB on the same object and stores itself in that menu's _WaitUI; it drops the reference
 * when destroyed.
 */
using UnityEngine;

public class UiLessonMBLoading : UiInterface
{
	private UiLessonMB mMainUI;

	//--------------------------------------------------------------------------------------------
	public override void Initialize()
	{
		base.Initialize();
		mMainUI = (UiLessonMB)gameObject.GetComponent("UiLessonMB");
		mMainUI._WaitUI = this;
	}

	//--------------------------------------------------------------------------------------------
	public override void ProcessClicked(UiItem item)
	{
		string name = item.GetName();
		if (name == "CloseBtn")
		{
		}

		base.ProcessClicked(item);
	}

	//--------------------------------------------------------------------------------------------
	public override void OnDestroy()
	{
		base.OnDestroy();
		mMainUI = null;
	}
}
