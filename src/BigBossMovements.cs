/// <summary>
/// Boss movement states; NONE (0) means no movement.
/// </summary>
public enum BigBossMovements
{
	NONE = 0,
	MOVE_FORWARD = 1,
	MOVE_BACKWARD = 2
}
