/// <summary>
/// Serializable weapon kinds, plus animation kinds in which IDLE is 0 and NONE is 4.
/// </summary>
[System.Serializable]
public enum WEAPON_TYPE
{
    NORMAL_SHOOTING,
    BLAST,
}
public enum MonsterAnimType
{
    IDLE = 0,
    HIT,
    THROW,
    DEFEAT,
    NONE
}
