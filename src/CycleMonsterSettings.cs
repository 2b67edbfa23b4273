/*
 * Serializable data records that configure a cycle monster. They cover an action with its duration
 * and difficulty level, a three-float offset, and per-theme, per-difficulty boss settings such as
 * attack timing, accuracy and projectile placement.
 */
using System;
using UnityEngine;

[System.Serializable]
public class CycleMonsterActionData
{
    public CycleMonsterActions _Action;
    public int _TimeDuration;
    public int _LevelDifficulty;
}

[System.Serializable]
public class CycleMonsterOffset
{
    public float X;
    public float Y;
    public float Z;
}

[System.Serializable]
public class CycleMonsterSettings
{
    public CycleThemes Theme;
    public CycleDifficultyMode DifficultyMode;
    public CycleMonsterType BossType;
    public String MonsterGeometry;
    public float AttackAccuracy;
    public CycleMinMax AttackInterval;
    public CycleMonsterOffset PositionOffset;
    public CycleMinMax ShotsPerFire;
    public CycleMonsterOffset ProjectileStartOffset;
    public float EscapeSpeed;
    public float MathDistanceOffset;
    public float RapidFireDistanceOffset;
}
