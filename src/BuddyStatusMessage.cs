using System;

/// <summary>
/// A buddy with the latest status message he posted.
/// </summary>
[Serializable]
public class BuddyStatusMessage
{
	public Buddy Buddy;
	public Message StatusMessage;
}
