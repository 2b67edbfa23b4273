using System;

/// <summary>
/// Rewards earned while playing.
/// </summary>
public static class UiReward
{
	public static int CreditsGained()
	{
		throw new NotImplementedException();
	}
}
