/// <summary>
/// States the avatar can be in, held in AvAvatar.pState.
/// </summary>
public enum AvAvatarState
{
	NONE,
	IDLE,
	PAUSED,
	WAIT
}
