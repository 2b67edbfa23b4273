using System;

/// <summary>
/// The marketing service's news messages for this install; GetMarketingMessages asks for them,
/// pIsReady tells when pMarketingMessageData has the answer.
/// </summary>
public class ArrayOfMarketingMessage
{
	public MarketingMessage[] MarketingMessages;

	private static ArrayOfMarketingMessage mMarketingMessageData = null;

	public static bool pIsReady { get; set; }

	public static ArrayOfMarketingMessage pMarketingMessageData
	{
		get { return mMarketingMessageData; }
	}

	public static void GetMarketingMessages(MarketingMsgRequest inRequest)
	{
		throw new NotImplementedException("ArrayOfMarketingMessage.GetMarketingMessages: news screen (later job)");
	}
}
