using System;

/// <summary>
/// Post result of a filtered (moderated) message: the text as sent and as the filter left it.
/// </summary>
[Serializable]
public class RMFMessageBoardPostResult : MessageBoardPostResult
{
	public string originalMessage;
	public string filteredMessage;
}
