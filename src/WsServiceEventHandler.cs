/// <summary>
/// Callback of a web service call: the call's type, how it ended, its progress (1 when done), the
/// result object (null on ERROR) and the user data the caller passed with the call.
/// </summary>
public delegate void WsServiceEventHandler(WsServiceType inType, WsServiceEvent inEvent, float inProgress, object inObject, object inUserData);
