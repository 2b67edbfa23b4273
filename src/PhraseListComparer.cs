using System;
using System.Collections.Generic;

/// <summary>
/// Sort order of a phrase list.
/// </summary>
public class PhraseListComparer : IComparer<MessagePhrase>
{
	public int Compare(MessagePhrase x, MessagePhrase y)
	{
		throw new NotImplementedException();
	}
}
