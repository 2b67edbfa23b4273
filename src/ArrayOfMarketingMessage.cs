/// <summary>
/// The marketing service's news messages for this install; GetMarketingMessages asks the server for
/// them, pIsReady tells when pMarketingMessageData has the answer (null when the call failed).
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
		mMarketingMessageData = null;
		WsWebService.GetMarketingMessages(inRequest, ServiceEventHandler, null);
	}

	private static void ServiceEventHandler(WsServiceType inType, WsServiceEvent inEvent, float inProgress, object inObject, object inUserData)
	{
		if (inType != WsServiceType.GET_MARKETING_MESSAGES)
		{
			return;
		}

		if (inEvent == WsServiceEvent.COMPLETE)
		{
			mMarketingMessageData = inObject as ArrayOfMarketingMessage;
			pIsReady = true;
		}
		else if (inEvent == WsServiceEvent.ERROR)
		{
			UtDebug.LogError("ArrayOfMarketingMessage: marketing messages could not be fetched");
			pIsReady = true;
		}
	}
}
