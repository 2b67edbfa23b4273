/// <summary>
/// MessageInfo.MessageTypeID values of buddy messages.
/// </summary>
public enum MessageOnlineType
{
	eBuddiesRequestedMe = 5,
	eBuddiesApprovedMeBack,
}
