/*
 * Turns [Tag]value[/Tag] text into a tag-to-value dictionary; the constructor keeps only SubType,
 * which is null when the tag is absent.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;

/// <summary>
/// Reads the tagged Data of a MessageInfo: "[Tag]value[/Tag]" parts.
/// </summary>
public class TaggedMessageHelper
{
	public string SubType;

	public TaggedMessageHelper(MessageInfo messageInfo)
	{
		Dictionary<string, string> tags = Match(messageInfo.Data);
		tags.TryGetValue("SubType", out SubType);
	}

	public static Dictionary<string, string> Match(string data)
	{
		Dictionary<string, string> tags = new Dictionary<string, string>();
		// The \1 ties each close to its open tag; lazy .*? with Singleline stops at the first
		// close, even across lines; null data gives no tags.
		foreach (Match m in Regex.Matches(data ?? string.Empty, @"\[(\w+)\](.*?)\[/\1\]", RegexOptions.Singleline))
		{
			tags[m.Groups[1].Value] = m.Groups[2].Value;
		}
		return tags;
	}
}
