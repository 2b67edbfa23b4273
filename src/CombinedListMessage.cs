using System;

/// <summary>
/// One entry of a combined message list: its type (CombinedMessageType) and its serialized body.
/// </summary>
[Serializable]
public class CombinedListMessage
{
	public int MessageType;
	public string MessageBody;
}
