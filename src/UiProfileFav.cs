using System;

/// <summary>
/// The favourites panel of a profile.
/// </summary>
public class UiProfileFav : UiInterface
{
	public UiMenu mMainMenu;
	public UiProfileFavSubMenu mSubMenu;

	public UserProfile pProfileData { get; private set; }
}
