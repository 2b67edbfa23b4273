using System;

/// <summary>
/// A text with its string table id; the localized text is the table's entry for _ID, or _Text
/// when the table has none.
/// </summary>
[Serializable]
public class LocaleString
{
	public int _ID = 0;
	public string _Text;

	public LocaleString(string inText)
	{
		_Text = inText;
	}

	public string GetLocalizedString()
	{
		return StringTable.GetStringData(_ID, _Text);
	}
}
