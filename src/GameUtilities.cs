using UnityEngine;

/// <summary>
/// Message boxes shared by the screens. Each opens a generic dialog (a UiGenericDB prefab) with only
/// its OK button; the dialog is modal and goes away when clicked.
/// </summary>
public static class GameUtilities
{
	/// <summary>
	/// A dialog with a title and a message.
	/// </summary>
	public static void Alert(string inTitle, string inMessage)
	{
		DisplayOKMessage("PfUiGenericDB", inMessage, null, string.Empty).SetTitle(inTitle);
	}

	/// <summary>
	/// A dialog with a message; its OK button sends inOKMessage to inMessageObject (if both are given).
	/// </summary>
	public static UiGenericDB DisplayOKMessage(string inPrefabName, string inMessage, GameObject inMessageObject, string inOKMessage)
	{
		GameObject go = (GameObject)Object.Instantiate((GameObject)RsResourceManager.LoadAssetFromResources(inPrefabName));
		UiGenericDB db = go.GetComponent<UiGenericDB>();
		db.SetButtonVisibility(false, false, true, false);
		db._MessageObject = inMessageObject;
		db._OKMessage = inOKMessage;
		db.SetText(inMessage, false);
		db.SetDestroyOnClick(true);
		UiInterface.SetExclusive(db, new Color(0.5f, 0.5f, 0.5f, 0.5f));
		return db;
	}
}
