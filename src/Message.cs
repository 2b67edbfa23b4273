using System;

/// <summary>
/// A status / board message as the server sends it.
/// </summary>
[Serializable]
public class Message
{
	public int? MessageID;
	public string Creator;
	public string Content;
	public MessageLevel MessageLevel;
	public DateTime CreateTime;
}
