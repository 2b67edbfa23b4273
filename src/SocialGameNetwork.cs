/// <summary>
/// The social game network's floating icon, hidden while another screen (more games) covers the
/// title. No social game network is reached from this build: the icon's showing and hiding is logged.
/// </summary>
public static class SocialGameNetwork
{
	public static void ShowIcon(bool inShow)
	{
		UtDebug.Log("SocialGameNetwork: icon " + (inShow ? "shown" : "hidden"));
	}
}
