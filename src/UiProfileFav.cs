/// <summary>
/// The favourites panel of a profile.
/// </summary>
public class UiProfileFav : UiInterface
{
	public UiMenu mMainMenu;
	public UiProfileFavSubMenu mSubMenu;

	public UserProfile pProfileData { get; private set; }

	public void ProfileDataReady(UserProfile p)
	{
		pProfileData = p;
	}

	public void OnSetVisibility(bool t)
	{
		SetVisibility(t);
	}
}
