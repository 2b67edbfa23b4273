using System;

/// <summary>
/// Marked serializable so Unity can store the chosen theme; reordering members shifts saved values.
/// </summary>
[Serializable]
public enum CycleThemes
{
	SPACE,
	ICE,
	LAVA,
	JUNGLE
}
public delegate void CycleTrackLoadEventHandler(CycleThemeData themeData);
