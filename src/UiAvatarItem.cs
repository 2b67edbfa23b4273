using System;

/// <summary>
/// An item showing a user's avatar photo.
/// </summary>
public class UiAvatarItem : UiItem
{
	public void TakePhoto()
	{
		throw new NotImplementedException();
	}
}
