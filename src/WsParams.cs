/// <summary>
/// Positions in the data lists that LoginManager hands on with its service messages
/// (type, event, progress, result, user data).
/// </summary>
public static class WsParams
{
	public enum LoginParent
	{
		LOGIN_INFO = 3
	}
}
