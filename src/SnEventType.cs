/// <summary>
/// Kinds of sound channel event; SnIChannel.Stop sends STOP.
/// </summary>
public enum SnEventType
{
	COMPLETE,
	STOP
}
