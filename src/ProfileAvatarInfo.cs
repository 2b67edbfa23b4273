using System;

/// <summary>
/// The avatar part of a user profile.
/// </summary>
[Serializable]
public class ProfileAvatarInfo
{
	public UserAchievementInfo AchievementInfo;
}
