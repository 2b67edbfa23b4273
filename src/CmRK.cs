/// <summary>
/// Reference to the content item an answer belongs to, handed back when the result is reported:
/// the content table and its record (the question).
/// </summary>
public class CmRK
{
	public string pTableName { get; private set; }
	public int pRecord { get; private set; }

	public CmRK(string inTableName, int inRecord)
	{
		pTableName = inTableName;
		pRecord = inRecord;
	}
}
