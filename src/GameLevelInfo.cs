/// <summary>
/// Inspector data of one level of a game (GameInfo._GameLevels).
/// </summary>
[System.Serializable]
public class GameLevelInfo
{
}
