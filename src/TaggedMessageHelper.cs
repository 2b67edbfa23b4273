using System;
using System.Collections.Generic;

/// <summary>
/// Reads the tagged Data of a MessageInfo.
/// </summary>
public class TaggedMessageHelper
{
	public string SubType;

	public TaggedMessageHelper(MessageInfo messageInfo)
	{
		throw new NotImplementedException();
	}

	public static Dictionary<string, string> Match(string data)
	{
		throw new NotImplementedException();
	}
}
