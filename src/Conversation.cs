using System;

/// <summary>
/// A thread of messages as the server sends it.
/// </summary>
[Serializable]
public class Conversation
{
	public Message[] Messages;
}
