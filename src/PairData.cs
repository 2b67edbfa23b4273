using System.Collections.Generic;
using System.Xml.Serialization;

public delegate void PairDataEventHandler(PairData inData, object inUserData);
public delegate void PairDataSaveEventHandler();

/// <summary>
/// A user's key/value data kept on the server under a pair ID. Load hands the data to the callback;
/// loaded data is kept until Reset (e.g. when the user changes). On the wire: XML, the list as Pairs.
/// </summary>
public class PairData
{
	private const string VALUE_NOT_FOUND = "___VALUE_NOT_FOUND___";

	private static Dictionary<int, PairData> mLoaded = new Dictionary<int, PairData>();

	private int mPairID;
	private List<Pair> mPairList = new List<Pair>();

	[XmlArray("Pairs")]
	public List<Pair> pPairList
	{
		get { return mPairList; }
	}

	public static void Reset()
	{
		mLoaded.Clear();
	}

	/// <summary>
	/// Hands the user's data under the pair ID to the callback: the loaded data, or (first time or
	/// forced) the server's. When it can't be loaded (offline, not logged in) the callback gets an
	/// empty PairData that is not kept, so Save never sends it.
	/// </summary>
	public static void Load(int inPairID, PairDataEventHandler inCallback, object inUserData, bool inForceLoad)
	{
		PairData loaded;
		if (!inForceLoad && mLoaded.TryGetValue(inPairID, out loaded))
		{
			inCallback(loaded, inUserData);
			return;
		}

		WsWebService.GetKeyValuePair(inPairID, delegate(WsServiceType inType, WsServiceEvent inEvent, float inProgress, object inObject, object inData)
		{
			PairData data = inObject as PairData;
			if (inEvent == WsServiceEvent.COMPLETE && data != null)
			{
				data.mPairID = inPairID;
				mLoaded[inPairID] = data;
			}
			else
			{
				UtDebug.LogWarning("PairData " + inPairID + ": not loaded");
				data = new PairData();
				data.mPairID = inPairID;
			}
			inCallback(data, inUserData);
		}, inUserData);
	}

	/// <summary>
	/// Sends the loaded data under the pair ID to the server; the callback runs once it is saved.
	/// </summary>
	public static void Save(int inPairID, PairDataSaveEventHandler inCallback)
	{
		PairData loaded;
		if (!mLoaded.TryGetValue(inPairID, out loaded))
		{
			UtDebug.LogWarning("PairData " + inPairID + ": nothing loaded to save");
			return;
		}

		WsWebService.SetKeyValuePair(inPairID, loaded, delegate(WsServiceType inType, WsServiceEvent inEvent, float inProgress, object inObject, object inData)
		{
			if (inEvent == WsServiceEvent.COMPLETE && inCallback != null)
			{
				inCallback();
			}
		}, null);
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
