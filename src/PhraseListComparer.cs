using System;
using System.Collections.Generic;

/// <summary>
/// Sort order of a phrase list: alphabetical by text (the phrase list's letter headers rely on it).
/// </summary>
public class PhraseListComparer : IComparer<MessagePhrase>
{
	public int Compare(MessagePhrase x, MessagePhrase y)
	{
		return string.Compare(x.Text, y.Text, StringComparison.CurrentCultureIgnoreCase);
	}
}
