/// <summary>
/// The logged-in user's inventory as the service keeps it. Init asks the server for it; pIsReady
/// tells when it has come (it stays false if it can't be loaded).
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
		pIsReady = false;
		WsWebService.GetCommonInventory(delegate(WsServiceType inType, WsServiceEvent inEvent, float inProgress, object inObject, object inUserData)
		{
			if (inEvent == WsServiceEvent.COMPLETE)
			{
				pIsReady = true;
			}
			else
			{
				UtDebug.LogWarning("CommonInventoryData: the inventory could not be loaded");
			}
		}, null);
	}
}
