/// <summary>
/// The answer to WsWebService.IsValidApiToken_V2.
/// </summary>
public enum ApiTokenStatus
{
	VALID
}
