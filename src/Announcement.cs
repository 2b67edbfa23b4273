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

	public static void Init(int worldID, AnnouncementListEventHandler callback, object inUserData)
	{
		throw new NotImplementedException();
	}
}
