/// <summary>
/// A user as the login service reports it: a parent's child, or (as ParentLoginInfo) the parent.
/// </summary>
public class UserLoginInfo
{
	public string UserID;
	public string UserName;
	public string ApiToken;
}
