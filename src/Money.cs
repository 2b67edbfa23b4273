/// <summary>
/// The player's game money (coins), kept in the pair data under the user's "&lt;user&gt;Coins" key,
/// or "Coins" while no user is logged in.
/// </summary>
public static class Money
{
	private static int mMoney;

	internal static string pKey
	{
		get { return (UserInfo.pInstance != null && UserInfo.pInstance.UserID != null ? UserInfo.pInstance.UserID : string.Empty) + "Coins"; }
	}

	/// <summary>
	/// Reads the saved balance of the current player.
	/// </summary>
	public static void InitDefault()
	{
		mMoney = PairDataPlayerPrefs.GetInt(pKey, 0);
	}

	public static void AddMoney(int inAmount, bool inSave)
	{
		mMoney = PairDataPlayerPrefs.GetInt(pKey, 0) + inAmount;
		PairDataPlayerPrefs.SetInt(pKey, mMoney);
		if(inSave)
			PairDataPlayerPrefs.Save();
	}
}
