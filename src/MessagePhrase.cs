using System;

/// <summary>
/// One phrase of a phrase list (safe-chat text chosen by ID).
/// </summary>
[Serializable]
public class MessagePhrase
{
	public int ID;
	public string Text;
	public bool Removed;
}
