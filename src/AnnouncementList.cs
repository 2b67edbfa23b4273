using System;

/// <summary>
/// The announcements of a world.
/// </summary>
[Serializable]
public class AnnouncementList
{
	public Announcement[] Announcements;
}
