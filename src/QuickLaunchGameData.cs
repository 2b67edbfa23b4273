/*
 * Serializable per-game entry that UiQuickLaunch lists and launches from, plus a UiItemUserData
 * wrapper that attaches one entry to a menu item so a click can recover it.
 */
using System;
using UnityEngine;

[Serializable]
public class QuickLaunchGameData
{
    public string _GameName;
    public int _GameID;
    public Texture _Image;
    public Texture _FeaturedImage;
    public string _SceneName;
    public string _StartMarkerName;
    public string _AssetName;
    public string _AppName;
}

public class QuickLaunchUserData : UiItemUserData
{
    public QuickLaunchGameData _Data;

    public QuickLaunchUserData(QuickLaunchGameData inData)
    {
        _Data = inData;
    }
}
