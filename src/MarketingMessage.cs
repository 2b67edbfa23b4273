/// <summary>
/// A news message of the marketing service: the short alert, the full text and its image.
/// </summary>
public class MarketingMessage
{
	public string MessageAlert;
	public string MessageText;
	public string ImageUrl;
}
