using System;
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// One table of a table file: named fields (columns) and records (rows).
/// </summary>
public class UtTable
{
	private List<string> mFields;
	private List<Dictionary<string, string>> mRecords;

	/// <summary>
	/// A field a record lacks is empty in it.
	/// </summary>
	public UtTable(List<string> inFields, List<Dictionary<string, string>> inRecords)
	{
		mFields = inFields;
		mRecords = inRecords;
	}

	/// <summary>
	/// -1 when the table has no such field.
	/// </summary>
	public int GetFieldIndex(string inFieldName)
	{
		return mFields.IndexOf(inFieldName);
	}

	public int GetRecordCount()
	{
		return mRecords.Count;
	}

	/// <summary>
	/// The value of a cell as T (string, int, float, bool); an empty cell of a number type is 0.
	/// </summary>
	public T GetValue<T>(int inFieldIndex, int inRecordIndex)
	{
		string value;
		if (!mRecords[inRecordIndex].TryGetValue(mFields[inFieldIndex], out value))
		{
			value = string.Empty;
		}
		if (typeof(T) == typeof(string))
		{
			return (T)(object)value;
		}
		if (value.Length == 0)
		{
			return default(T);
		}
		if (typeof(T) == typeof(bool))
		{
			return (T)(object)(value == "1" || value.Equals("true", StringComparison.OrdinalIgnoreCase));
		}
		return (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);
	}
}
