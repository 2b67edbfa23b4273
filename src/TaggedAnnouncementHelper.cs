using System.Collections.Generic;

/// <summary>
/// Splits an announcement's tagged text into its parts by tag ("[Title]...[/Title]" ...).
/// </summary>
public class TaggedAnnouncementHelper
{
	public Dictionary<string, string> Announcement;

	public TaggedAnnouncementHelper(string announcementText)
	{
		Announcement = TaggedMessageHelper.Match(announcementText);
	}
}
