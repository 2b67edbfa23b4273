/// <summary>
/// A request for the marketing messages of this app install.
/// </summary>
public class MarketingMsgRequest
{
	public string AppInstallID;
	public bool ByProductGroup;
}
