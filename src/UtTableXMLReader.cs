using System;

/// <summary>
/// Reads an XML file of tables; a table is found by its node name.
/// </summary>
public class UtTableXMLReader
{
	public void LoadString(string inXml)
	{
		throw new NotImplementedException();
	}

	public UtTable this[string inTableName]
	{
		get { throw new NotImplementedException(); }
	}
}
