using System;

/// <summary>
/// The social game network's floating icon.
/// </summary>
public static class SocialGameNetwork
{
	public static void ShowIcon(bool inShow)
	{
		throw new NotImplementedException("SocialGameNetwork.ShowIcon: more-games screen (later job)");
	}
}
