/*
 * A lesson-packet scroll menu. When a locked item is picked, it selects the item and shows the
 * main UI's message dialog instead of the normal selection. It also owns a hidden generic dialog
 * whose OK is routed to OnDialogOk.
 */
using UnityEngine;

public class UiCycleLessonMBScrollMenu : UiLessonMBScrollMenu {

	public LocaleString _LockMsg;
	UiGenericDB mUiGenericDBInst;

	public override void Initialize(UiInterface parentInt)
	{
		base.Initialize (parentInt);
		// The dialog is created once per Initialize and starts hidden.
		GameObject uiGenDBInst = (GameObject) Instantiate (RsResourceManager.LoadAssetFromResources ("PfUiGenericDB"));
		mUiGenericDBInst = (UiGenericDB) uiGenDBInst.GetComponent ("UiGenericDB");
		mUiGenericDBInst._MessageObject = gameObject;
		mUiGenericDBInst._OKMessage = "OnDialogOk";
		mUiGenericDBInst.Show (false);
	}

	public override void ProcessSelected( UiItem item, int idx )
	{
		if (mMainUI.CheckLocked (item, true ) ) {
			mMainUI.mPacketMenu.SetSelectedItem (item);
			mMainUI.ShowMessageDB (item);
		} else {
			base.ProcessSelected (item, idx);
		}
	}

	/// <summary>
	/// Hides the dialog and makes the menu enabled and interactive again.
	/// </summary>
	void OnDialogOk()
	{
		mUiGenericDBInst.Show (false);
		SetDisabled (false);
		SetInteractive (true);
	}
}
