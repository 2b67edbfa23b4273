/// <summary>
/// Relation of a buddy to the player (and online state as the profile reads it).
/// </summary>
public enum BuddyStatus
{
	UNKNOWN,
	ACCEPTED,
	APPROVING,
	BlockedByUser,
	IGNORED,
	ONLINE,
	RequestRejected,
}
