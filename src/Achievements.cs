/// <summary>
/// Achievement groups by index in UserAchieveMents._AchGrp.
/// </summary>
public enum Achievements
{
	RoundPlayed,
	GameCoins
}
