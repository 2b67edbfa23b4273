using System;

/// <summary>
/// Server reply to a message post (ErrorID 0 = posted).
/// </summary>
[Serializable]
public class MessageBoardPostResult
{
	public int ErrorID;
	public int? MessageID;
	public DateTime CreateTime;
}
