/// <summary>
/// Kind of an announcement.
/// </summary>
public enum AnnouncementType
{
	Message,
	Video,
}
