/// <summary>
/// State of a challenge for the player who received it, as the server keeps it: invited until
/// accepted or rejected; an accepted one played is won or lost.
/// </summary>
public enum ChallengeState
{
	INVITED,
	ACCEPTED,
	REJECTED,
	WON,
	LOST,
}
