/// <summary>
/// A parent's login data as sent with WsWebService.LoginParent(locale, data, ...) (the synced guest case).
/// </summary>
public class ParentLoginData
{
}
