/// <summary>
/// The answer to a parent (or guest) login: the parent's token, status and children.
/// </summary>
public class ParentLoginInfo : UserLoginInfo
{
	public MembershipUserStatus LoginStatus;
	public UserLoginInfo[] ChildList;
	public bool? UnAuthorized;
	public bool? SendActivationReminder;
}
