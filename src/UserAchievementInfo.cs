/// <summary>
/// A user's achievement information as the server reports it.
/// </summary>
public class UserAchievementInfo
{
	public int RankID;
}
