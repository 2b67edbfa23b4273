using UnityEngine;

/// <summary>
/// One playing sound of an SnChannel pool.
/// </summary>
public class SnIChannel
{
	private GameObject mEventObject;

	public string pPool { get; private set; }
	public bool pLoop { get; set; }
	public bool pMute { get; set; }

	/// <summary>
	/// No audio is output by the engine stand-in, so the clip itself is not kept.
	/// </summary>
	public SnIChannel(string inPool, GameObject inEventObject)
	{
		pPool = inPool;
		mEventObject = inEventObject;
	}

	/// <summary>
	/// Takes the channel out of its pool and tells the event object with a STOP event.
	/// </summary>
	public void Stop()
	{
		SnChannel.RemoveChannel(this);
		if (mEventObject != null)
		{
			mEventObject.SendMessage("OnSnEvent", new SnEvent(SnEventType.STOP), SendMessageOptions.DontRequireReceiver);
		}
	}
}
