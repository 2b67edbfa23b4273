/// <summary>
/// Kind of a combined message list entry, and the message board tabs.
/// </summary>
public enum CombinedMessageType
{
	All,
	eMESSAGE,
	eCHALLENGE,
	eChallenge = eCHALLENGE,
	Chat,
}
