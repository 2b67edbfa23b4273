/*
 * Dialog for one news description. Close or OK sends a named message to _MessageObject and then
 * destroys this dialog's game object.
 */
using UnityEngine;

public class UiNotificationDescription : UiInterface
{
	private UiItem mBtnClose;
	private UiItem mBtnOK;
	public GameObject _MessageObject;

	public override void Initialize()
	{
		base.Initialize();
		mBtnClose = FindItem("BtnClose");
		mBtnOK = FindItem("BtnOK");
	}
	
	public override void ProcessClicked(UiItem inItem)
	{
		base.ProcessClicked(inItem);
		if(inItem == mBtnClose)
		{
			CloseNewsScreen();
		}
		else if(inItem == mBtnOK)
		{
			CloseDescriptionDlg();
		}
	}
	
	public void CloseDescriptionDlg()
	{
		if(_MessageObject)
		{
			// DontRequireReceiver means a missing handler raises no error. UiNotificationNews has
			// a handler for each of the two names sent here.
			_MessageObject.SendMessage("DescriptionDlgClosed", SendMessageOptions.DontRequireReceiver);
		}
		Destroy(gameObject);
	}
	
	public void CloseNewsScreen()
	{
		if(_MessageObject)
		{
			_MessageObject.SendMessage("CloseNewsScreen", SendMessageOptions.DontRequireReceiver);
		}
		Destroy(gameObject);
	}
}
