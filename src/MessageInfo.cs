using System;

/// <summary>
/// A queued user message (buddy request, gift, achievement ...) as the server sends it.
/// </summary>
[Serializable]
public class MessageInfo
{
	public int? UserMessageQueueID;
	public int? MessageID;
	public int? MessageTypeID;
	public string FromUserID;
	public string Data;
}
