/// <summary>
/// A user's avatar as the service keeps it; pInstance is the current child's.
/// </summary>
public class AvatarData
{
	public int? Id;
	public string DisplayName;

	public static AvatarData pInstance
	{
		get;
		set;
	}

	/// <summary>
	/// The avatar a child gets when the service has none for it yet.
	/// </summary>
	public static AvatarData CreateDefault()
	{
		return new AvatarData();
	}
}
