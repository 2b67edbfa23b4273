using Boomlagoon.JSON;

/// <summary>
/// The answer to WsWebService.SendAccountActivationReminder: the service's JSON reply.
/// </summary>
public class ActivationReminderResponse
{
	private JSONObject mData;

	public ActivationReminderResponse(string inJson)
	{
		mData = JSONObject.Parse(inJson);
	}

	public override string ToString()
	{
		return (mData != null) ? mData.ToString() : string.Empty;
	}
}
