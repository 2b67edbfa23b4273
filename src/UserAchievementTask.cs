using System;

/// <summary>
/// Reports an achievement task done by the user.
/// </summary>
public static class UserAchievementTask
{
	public static void Set(int inAchievementID, int inValue, string inRelatedID, bool inSocial = false)
	{
		throw new NotImplementedException();
	}
}
