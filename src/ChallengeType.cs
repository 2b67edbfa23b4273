/// <summary>
/// What a challenge compares.
/// </summary>
public enum ChallengeType
{
	TROOPS_POINTS,
}
