/// <summary>
/// Rewards earned while playing.
/// </summary>
public static class UiReward
{
	/// <summary>
	/// The coins earned and not yet sent to the server: the pair data's "&lt;user&gt;Coins" of the
	/// logged-in user, or "Coins" while no user is logged in (the key Money adds to).
	/// </summary>
	public static int CreditsGained()
	{
		string key = "Coins";
		if (UserInfo.pInstance != null && UserInfo.pInstance.UserID != null)
		{
			key = UserInfo.pInstance.UserID + key;
		}
		return PairDataPlayerPrefs.GetInt(key, 0);
	}
}
