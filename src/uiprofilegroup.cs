/*
 * Group item data with a question, a membership flag and a loaded flag, plus a profile group panel
 * with visibility and edit toggles.
 */
using UnityEngine; 
 
public class ProfileGroupUserData : UiItemUserData
{
	public ProfileQuestion _QData;
	public bool pIsIn;
	public bool pLoaded = false;
}
 
public class UiProfileGroup : UiInterface
{
	public void OnSetVisibility(bool t)
	{
		SetVisibility(t); 
	}

	public virtual void EnableEdit(bool t)
	{
		SetInteractive(t);
	}
}
