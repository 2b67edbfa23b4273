using System;

/// <summary>
/// The logged-in user's inventory as the service keeps it.
/// </summary>
public static class CommonInventoryData
{
	public static bool pIsReady
	{
		get;
		private set;
	}

	public static void Init()
	{
		throw new NotImplementedException("server inventory comes with the server stand-in: next issue");
	}
}
