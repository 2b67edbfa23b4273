/// <summary>
/// How a web service call ended, as reported to its WsServiceEventHandler.
/// </summary>
public enum WsServiceEvent
{
	COMPLETE,
	ERROR
}
