/// <summary>
/// Records analytics events. No analytics service is connected, so an event goes to the log.
/// </summary>
public static class AnalyticAgent
{
	public static void LogEvent(string inEventName, string inData)
	{
		UtDebug.Log("Analytics event: " + inEventName + " " + inData);
	}
}
