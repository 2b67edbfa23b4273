using System;
using System.Xml.Serialization;

/// <summary>
/// The logged-in player's buddy list. pInstance stays null until a player is logged in and the
/// list is loaded.
/// </summary>
[Serializable]
public class BuddyList
{
	public Buddy[] Buddy;

	[XmlIgnore]
	public static BuddyList pInstance { get; private set; }
	[XmlIgnore]
	public static bool pIsReady { get; private set; }
	[XmlIgnore]
	public static bool pIsStatusReady { get; private set; }
	[XmlIgnore]
	public static MessageInfo[] pMessageList { get; private set; }
	[XmlIgnore]
	public static BuddyStatusMessage[] pStatusMessages { get; private set; }

	public static Buddy[] pList
	{
		get { return (pInstance != null) ? pInstance.Buddy : null; }
	}

	/// <summary>
	/// Loads the buddy list of the logged-in player once. With no player logged in (the title
	/// screen before a login) there is no list to load and pInstance stays null.
	/// </summary>
	public static void Init()
	{
		if (pInstance != null || UserInfo.pInstance == null || string.IsNullOrEmpty(UserInfo.pInstance.UserID))
		{
			return;
		}
		ReInit();
	}

	/// <summary>
	/// Loads the list and the player's message queue (the requests come as messages) afresh; ready
	/// when both are in.
	/// </summary>
	public static void ReInit()
	{
		pIsReady = false;
		pMessageList = null;
		WsWebService.GetBuddyList(ServiceEventHandler, null);
		WsWebService.GetUserMessageQueue(true, ServiceEventHandler, null);
	}

	public static void GetBuddyStatusList()
	{
		pIsStatusReady = false;
		WsWebService.GetBuddyStatusList(ServiceEventHandler, null);
	}

	private static void ServiceEventHandler(WsServiceType inType, WsServiceEvent inEvent, float inProgress, object inObject, object inUserData)
	{
		if (inEvent != WsServiceEvent.COMPLETE)
		{
			UtDebug.LogWarning("BuddyList: " + inType + " failed");
			return;
		}
		switch (inType)
		{
			case WsServiceType.GET_BUDDY_LIST:
				pInstance = (BuddyList)inObject ?? new BuddyList();
				if (pInstance.Buddy == null)
				{
					pInstance.Buddy = new Buddy[0];
				}
				break;
			case WsServiceType.GET_USER_MESSAGE_QUEUE:
				pMessageList = (MessageInfo[])inObject ?? new MessageInfo[0];
				break;
			case WsServiceType.GET_BUDDY_STATUS_LIST:
				pStatusMessages = (BuddyStatusMessage[])inObject ?? new BuddyStatusMessage[0];
				pIsStatusReady = true;
				break;
		}
		pIsReady = (pInstance != null && pMessageList != null);
	}

	public Buddy GetBuddy(string userID)
	{
		return Array.Find(Buddy, b => b.UserID == userID);
	}

	/// <summary>
	/// ONLINE for an accepted buddy who is online, else the buddy's relation (UNKNOWN: not in the list).
	/// </summary>
	public BuddyStatus GetBuddyStatus(string userID)
	{
		Buddy buddy = GetBuddy(userID);
		if (buddy == null)
		{
			return BuddyStatus.UNKNOWN;
		}
		return (buddy.Status == BuddyStatus.ACCEPTED && buddy.Online) ? BuddyStatus.ONLINE : buddy.Status;
	}
}
