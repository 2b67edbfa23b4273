using System;
using System.Collections.Generic;

public delegate void PairDataEventHandler(PairData inData, object inUserData);
public delegate void PairDataSaveEventHandler();

/// <summary>
/// A user's key/value data kept on the server under a pair ID. Load hands the data to the callback;
/// loaded data is kept until Reset (e.g. when the user changes).
/// </summary>
public class PairData
{
	private const string VALUE_NOT_FOUND = "___VALUE_NOT_FOUND___";

	private static Dictionary<int, PairData> mLoaded = new Dictionary<int, PairData>();

	private int mPairID;
	private List<Pair> mPairList = new List<Pair>();

	public List<Pair> pPairList
	{
		get { return mPairList; }
	}

	public static void Reset()
	{
		mLoaded.Clear();
	}

	public static void Load(int inPairID, PairDataEventHandler inCallback, object inUserData, bool inForceLoad)
	{
		throw new NotImplementedException("pair data comes with the server stand-in: next issue");
	}

	public static void Save(int inPairID, PairDataSaveEventHandler inCallback)
	{
		throw new NotImplementedException("pair data comes with the server stand-in: next issue");
	}

	/// <summary>
	/// The value of the key, or "___VALUE_NOT_FOUND___" when the key isn't there.
	/// </summary>
	public string GetValue(string inKey)
	{
		Pair pair = FindPair(inKey);
		return (pair != null) ? pair.PairValue : VALUE_NOT_FOUND;
	}

	public int GetIntValue(string inKey, int inDefault)
	{
		int value;
		if (int.TryParse(GetValue(inKey), out value))
		{
			return value;
		}
		return inDefault;
	}

	public void SetValue(string inKey, string inValue)
	{
		Pair pair = FindPair(inKey);
		if (pair == null)
		{
			pair = new Pair();
			pair.PairKey = inKey;
			mPairList.Add(pair);
		}
		pair.PairValue = inValue;
	}

	public void SetValueAndSave(string inKey, string inValue)
	{
		SetValue(inKey, inValue);
		Save(mPairID, null);
	}

	private Pair FindPair(string inKey)
	{
		foreach (Pair pair in mPairList)
		{
			if (pair.PairKey == inKey)
			{
				return pair;
			}
		}
		return null;
	}
}
