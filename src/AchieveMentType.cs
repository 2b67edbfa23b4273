/// <summary>
/// Achievement kinds, each with an explicit integer value from 0 to 14, so every value stays fixed
/// even if members are reordered.
/// </summary>
public enum AchieveMentType
{
    DodgeEnemies        = 0,
    DestroyEnemies      = 1,
    ChallengePlayers    = 2,
    AcceptChallenges    = 3,
    WinChallenges       = 4,
    BeatAddition        = 5,
    BeatSubtraction     = 6,
    BeatAdditionSubtraction = 7,
    BeatMultiplication  = 8,
    BeatDivision        = 9,
    BeatMultiplicationDivision = 10,
    BeatFractions       = 11,
    BeatStandardForm    = 12,
    FullHealth          = 13,
    BossDefeated        = 14
}
