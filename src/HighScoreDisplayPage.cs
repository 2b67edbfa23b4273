/// <summary>
/// Pages of the high-score view; ALLSCORES is 0 and so the default.
/// </summary>
public enum HighScoreDisplayPage
{
	ALLSCORES,
	MYSCORES,
	REWARDS,
	MYBUDDYSCORES
}
