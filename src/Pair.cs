/// <summary>
/// One key/value entry of a user's PairData.
/// </summary>
public class Pair
{
	public string PairKey;
	public string PairValue;
}
