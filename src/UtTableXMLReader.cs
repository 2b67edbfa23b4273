using System.Collections.Generic;
using System.Xml;

/// <summary>
/// Reads an XML file of tables; a table is found by its node name. Each child of the root is a
/// table, each child of a table a record, and each child of a record a field with its value:
/// &lt;Tables&gt;&lt;tnName&gt;&lt;Record&gt;&lt;tfField&gt;value&lt;/tfField&gt;...&lt;/Record&gt;...&lt;/tnName&gt;...&lt;/Tables&gt;.
/// A table's fields are the field names of its records in the order they first appear.
/// </summary>
public class UtTableXMLReader
{
	private Dictionary<string, UtTable> mTables = new Dictionary<string, UtTable>();

	public void LoadString(string inXml)
	{
		mTables.Clear();
		XmlDocument doc = new XmlDocument();
		doc.LoadXml(inXml);
		foreach (XmlNode tableNode in doc.DocumentElement.SelectNodes("*"))
		{
			List<string> fields = new List<string>();
			List<Dictionary<string, string>> records = new List<Dictionary<string, string>>();
			foreach (XmlNode recordNode in tableNode.SelectNodes("*"))
			{
				Dictionary<string, string> record = new Dictionary<string, string>();
				foreach (XmlNode fieldNode in recordNode.SelectNodes("*"))
				{
					if (!fields.Contains(fieldNode.Name))
					{
						fields.Add(fieldNode.Name);
					}
					record[fieldNode.Name] = fieldNode.InnerText;
				}
				records.Add(record);
			}
			mTables[tableNode.Name] = new UtTable(fields, records);
		}
	}

	/// <summary>
	/// null when the file has no such table.
	/// </summary>
	public UtTable this[string inTableName]
	{
		get
		{
			UtTable table;
			if (!mTables.TryGetValue(inTableName, out table))
			{
				UtDebug.LogError("UtTableXMLReader: no table " + inTableName);
				return null;
			}
			return table;
		}
	}
}
