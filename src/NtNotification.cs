/// <summary>
/// A push notification received by the app.
/// </summary>
public class NtNotification
{
	public string mAlertText;
}
