/// <summary>
/// Serializable difficulty levels with explicit values, EASY 0 to HYPER 3.
/// </summary>
[System.Serializable]
public enum CycleDifficultyMode
{
    EASY    = 0,
    MEDIUM  = 1,
    HARD    = 2,
    HYPER   = 3,
}
