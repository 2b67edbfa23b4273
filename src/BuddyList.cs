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
		if (pInstance != null || UserInfo.pInstance == null)
		{
			return;
		}
		throw new NotImplementedException();
	}

	public static void ReInit()
	{
		throw new NotImplementedException();
	}

	public static void GetBuddyStatusList()
	{
		throw new NotImplementedException();
	}

	public Buddy GetBuddy(string userID)
	{
		throw new NotImplementedException();
	}

	public BuddyStatus GetBuddyStatus(string userID)
	{
		throw new NotImplementedException();
	}
}
