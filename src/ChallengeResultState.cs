/// <summary>
/// Outcome of a played game against the active challenge; NONE when the game played was no challenge.
/// </summary>
public enum ChallengeResultState
{
	FAIL,
	WIN,
	NONE,
}
