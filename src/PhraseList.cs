using System;

/// <summary>
/// Phrase list read from an XML text asset.
/// </summary>
[Serializable]
public class PhraseList
{
	public MessagePhrase[] Phrases;
}
