/// <summary>
/// What happened to a sound channel; sent to the channel's event object as OnSnEvent(SnEvent).
/// </summary>
public class SnEvent
{
	public SnEventType mType;

	public SnEvent(SnEventType inType)
	{
		mType = inType;
	}
}
