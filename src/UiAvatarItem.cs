using UnityEngine;

/// <summary>
/// An item showing a user's avatar photo: the photo of the creator of its row's message.
/// </summary>
public class UiAvatarItem : UiItem
{
	public void TakePhoto()
	{
		MessageUserData data = (GetParentItem() != null) ? GetParentItem().GetUserData() as MessageUserData : null;
		if (data != null && data._Data != null)
		{
			UtUtilities.LoadUserImageData(data._Data.Creator, this);
		}
	}
}
