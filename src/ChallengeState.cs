/// <summary>
/// State of a challenge for the player who received it.
/// </summary>
public enum ChallengeState
{
	INVITED,
}
