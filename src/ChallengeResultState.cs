/// <summary>
/// Outcome of a played challenge.
/// </summary>
public enum ChallengeResultState
{
	FAIL,
	WIN,
}
