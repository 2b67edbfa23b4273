using System.Collections.Generic;
using System.IO;

/// <summary>
/// The strings of the current locale by id, filled by LocaleTable.
/// </summary>
public static class StringTable
{
	private static Dictionary<int, string> mStrings = new Dictionary<int, string>();

	/// <summary>
	/// The string for the id, or the default text when the id is 0 or not in the table.
	/// </summary>
	public static string GetStringData(int inID, string inDefaultText)
	{
		string text;
		if (inID != 0 && mStrings.TryGetValue(inID, out text))
		{
			return text;
		}
		return inDefaultText;
	}

	/// <summary>
	/// Replaces the table with the lines of a string table file: "id&lt;TAB&gt;text", where "\n"
	/// in the text stands for a line break; empty lines and lines starting with "#" are skipped.
	/// </summary>
	public static void Load(string inText)
	{
		Dictionary<int, string> strings = new Dictionary<int, string>();
		using (StringReader reader = new StringReader(inText))
		{
			string line;
			while ((line = reader.ReadLine()) != null)
			{
				if (line.Length == 0 || line.StartsWith("#"))
				{
					continue;
				}

				int tab = line.IndexOf('\t');
				int id;
				if (tab <= 0 || !int.TryParse(line.Substring(0, tab), out id))
				{
					UtDebug.LogWarning("StringTable: bad line " + line);
					continue;
				}
				strings[id] = line.Substring(tab + 1).Replace("\\n", "\n");
			}
		}
		mStrings = strings;
	}
}
