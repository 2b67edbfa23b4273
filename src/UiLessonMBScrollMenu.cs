/*
 * Packet list of the lesson menu. On Initialize it registers itself as the parent's mPacketMenu;
 * unlocked picks go to SelectedPacket with their row index, which matches the packet record
 * because InitPacketMenu adds one item per record in order.
 */
using UnityEngine;

public class UiLessonMBScrollMenu : UiMenu
{
	public string _ItemTemplateName = "txtPacketMenuItem";
	public Vector2 _LockPosition;
	public Vector2 _LockScale = new Vector2(1.0f, 1.0f);

	public UiLessonMB mMainUI;

	public override void Initialize(UiInterface parentInt)
	{
		base.Initialize(parentInt);
		mMainUI = (UiLessonMB)parentInt;
		mMainUI.mPacketMenu = this;

	}

	public override void ProcessSelected(UiItem item, int idx)
	{
		if (!mMainUI.CheckLocked(item, true))
		{
			base.ProcessSelected(item, idx);
			mMainUI.SelectedPacket(idx);
		}

	}

	public void DisplayParentText()
	{
		UnityEngine.Debug.Log("UiLessonMenu::DisplayParentText");

		for (int j = 0; j < GetNumItems(); j++)
		{
		}
	}

	public void DisplayKidText()
	{
		UnityEngine.Debug.Log("UiLessonMenu::DisplayKidText");

		for (int j = 0; j < GetNumItems(); j++)
		{
		}
	}
}
