/// <summary>
/// The table of user ranks, as the server has it: loaded once (Load, when the user's achievements
/// are loaded); until it has arrived no rank is known.
/// </summary>
public static class UserRankData
{
	private static UserRank[] mRanks = null;

	public static void Load()
	{
		if (mRanks == null)
		{
			WsWebService.GetRanks(ServiceEventHandler, null);
		}
	}

	private static void ServiceEventHandler(WsServiceType inType, WsServiceEvent inEvent, float inProgress, object inObject, object inUserData)
	{
		if (inEvent == WsServiceEvent.COMPLETE)
		{
			mRanks = (UserRank[])inObject;
		}
	}

	public static UserRank GetUserRank(int inRankID)
	{
		if (mRanks == null)
		{
			return null;
		}
		return System.Array.Find(mRanks, r => r.RankID == inRankID);
	}
}
