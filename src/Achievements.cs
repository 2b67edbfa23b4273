/// <summary>
/// Achievement groups by index in UserAchieveMents._AchGrp: RoundPlayed to GameCoins are the groups
/// whose counts the player keeps in the per-user keys (enemies dodged and destroyed, players
/// challenged), which PairDataPlayerPrefs moves into the user's pair data.
/// </summary>
public enum Achievements
{
	RoundPlayed = 0,
	GameCoins = 2
}
