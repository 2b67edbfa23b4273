/// <summary>
/// Rewards earned while playing.
/// </summary>
public static class UiReward
{
	/// <summary>
	/// The coins earned and not yet sent to the server (the key Money adds to).
	/// </summary>
	public static int CreditsGained()
	{
		return PairDataPlayerPrefs.GetInt(Money.pKey, 0);
	}
}
