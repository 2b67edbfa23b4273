/// <summary>
/// A promotional prompt for the title screen: the message, what OK does (actionType, with a URL in
/// action for LINK and MORE_GAMES) and how often it is shown (every Frequency-th title visit).
/// </summary>
public class PromptMsg
{
	public enum ActionType
	{
		REGISTERATION,
		LINK,
		STORE,
		MORE_GAMES
	}

	public string message;
	public string action;
	public ActionType actionType;
	public int Frequency = 1;
}
