/// <summary>
/// The answer to WsWebService.IsValidApiToken_V2: INVALID once the token has ended (e.g. the user
/// logged in again elsewhere).
/// </summary>
public enum ApiTokenStatus
{
	VALID,
	INVALID
}
