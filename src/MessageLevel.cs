/// <summary>
/// How a message's Content is to be read (free text, phrase ID ...).
/// </summary>
public enum MessageLevel
{
	NORMAL,
	PHRASE,
	ID,
	Custom,
	Level2,
}
