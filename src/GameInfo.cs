/*
 * Serializable record of a game's title, text ID, game ID and per-level info.
 */
using UnityEngine;

[System.Serializable]
public class GameInfo
{
    public string _Title;
    public int _TitleTextID;
    public int _GameID;
    public GameLevelInfo[] _GameLevels;
}
