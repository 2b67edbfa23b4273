using System;

/// <summary>
/// User data of a row showing a MessageInfo (gifts list).
/// </summary>
public class UiMessageInfoUserData : UiItemUserData
{
	public void Load()
	{
		throw new NotImplementedException();
	}
}
