/// <summary>
/// Buddy-list views, numbered implicitly from 0, so LIST_CHALLENGES is 7.
/// </summary>
public enum BuddyListPage
{
	LIST_ONLINE,
	LIST_OFFLINE,
	LIST_REQUEST,
	LIST_IGNORE,
	LIST_RANDOM,
	
	ENTER_BFF_CODE,
	
	LIST_PENDING_REQ,
	
	LIST_CHALLENGES,
}
