using System;

/// <summary>
/// The table of user ranks.
/// </summary>
public static class UserRankData
{
	public static UserRank GetUserRank(int inRankID)
	{
		throw new NotImplementedException("social dashboard: later issue");
	}
}
