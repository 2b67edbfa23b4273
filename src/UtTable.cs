using System;

/// <summary>
/// One table of a table file: named fields (columns) and records (rows).
/// </summary>
public class UtTable
{
	public int GetFieldIndex(string inFieldName)
	{
		throw new NotImplementedException();
	}

	public int GetRecordCount()
	{
		throw new NotImplementedException();
	}

	public T GetValue<T>(int inFieldIndex, int inRecordIndex)
	{
		throw new NotImplementedException();
	}
}
