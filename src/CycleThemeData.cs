/*
 * Loads a cycle theme's track prefab on demand. Load splits _TrackPieceURL into a bundle path and
 * an asset name and passes them to RsResourceManager. The completion handler then stores the
 * GameObject and calls the caller's callback once. UnLoad clears the reference and unloads the
 * same bundle.
 */
using System;
using UnityEngine;

[System.Serializable]
public class CycleThemeData {
    public CycleThemes _Theme;
    public string _TrackPieceURL;
    public int _InventoryID;
    public LocaleString _Description;
    public LocaleString _Title;
    public Texture _Icon;
    public string _Cost;
    public string _AppStoreID;
    public int _WeaponID;
    [System.NonSerialized]
    public GameObject _Track = null;
    private CycleTrackLoadEventHandler mCallback = null;
    public bool pIsReady => _Track != null;
    public void Load(CycleTrackLoadEventHandler inCallback) {
        // _TrackPieceURL needs at least three '/'-separated parts, e.g. "a/b/c" loads asset "c"
        // from bundle "a/b".
        string[] lURLInfo = _TrackPieceURL.Split('/');

        mCallback = inCallback;

        RsResourceManager.LoadAssetFromBundle(lURLInfo[0] + "/" + lURLInfo[1], lURLInfo[2], TrackLoadEventHandler, typeof(GameObject));
    }
    private void TrackLoadEventHandler(string inURL, RsResourceLoadEvent inEvent, float inProgress, object inObject) {
        // Other events are ignored, so the callback stays pending until a COMPLETE arrives.
        if (inEvent == RsResourceLoadEvent.COMPLETE) {
            _Track = (GameObject)inObject;
            if (mCallback != null) {
                mCallback(this);
            }
            // Cleared so a repeated completion does not notify the caller again.
            mCallback = null;
        }
    }
    public void UnLoad() {
        _Track = null;

        string[] lURLInfo = _TrackPieceURL.Split('/');
        RsResourceManager.Unload(lURLInfo[0] + "/" + lURLInfo[1]);
    }
}

[Serializable]
public enum CycleThemes
{
	SPACE,
	ICE,
	LAVA,
	JUNGLE,
	GALAXY
}
public delegate void CycleTrackLoadEventHandler(CycleThemeData themeData);
