/// <summary>
/// The user's membership. No membership is ever granted: the member-only gates stay closed.
/// </summary>
public static class SubscriptionInfo
{
	public static bool pIsMember
	{
		get { return false; }
	}
}
