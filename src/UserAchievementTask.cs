/// <summary>
/// Reports an achievement task done by the user to the server (which keeps each user's tasks and
/// the rank their points reach).
/// </summary>
public static class UserAchievementTask
{
	public static void Set(int inAchievementID, int inValue, string inRelatedID, bool inSocial = false)
	{
		WsWebService.SetAchievementTask(inAchievementID, inValue, inRelatedID, null, null);
	}
}
