using System;

public delegate void AnnouncementListEventHandler(AnnouncementList list, object inUserData);

/// <summary>
/// One announcement of a world, as the server sends it.
/// </summary>
[Serializable]
public class Announcement
{
	public AnnouncementType Type;
	public string Description;
	public string AnnouncementText;

	/// <summary>
	/// Loads the world's announcements; the callback gets the list (null when the load failed).
	/// </summary>
	public static void Init(int worldID, AnnouncementListEventHandler callback, object inUserData)
	{
		WsWebService.GetAnnouncements(worldID, delegate(WsServiceType inType, WsServiceEvent inEvent, float inProgress, object inObject, object inData)
		{
			callback((AnnouncementList)inObject, inUserData);
		}, null);
	}
}
