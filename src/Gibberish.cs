using UnityEngine;
using System;

[Serializable]
public class GibberishString
{
    public string _Text;                  /// string if localization fails
    public int _ID = 0;                   /// string id for localization
}

//============================================================
public class Gibberish : MonoBehaviour
{
    public GibberishString[] _Strings;

    /// returns a random gibberish
    public string Get()
    {
        // A null or empty array gives an empty string rather than throwing.
        if( _Strings != null && _Strings.Length > 0)
        {
            // The int overload of Range excludes the upper bound, so index is always a valid slot.
            int index = UnityEngine.Random.Range(0, _Strings.Length);
            return StringTable.GetStringData( _Strings[ index ]._ID, _Strings[ index]._Text);
        }

        // no more gibberish for you
        return string.Empty;
    }
}
