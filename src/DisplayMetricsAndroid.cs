using UnityEngine;

/// <summary>
/// The device display's size in pixels and its pixel density.
/// </summary>
public static class DisplayMetricsAndroid
{
	public static float WidthPixels
	{
		get { return Screen.width; }
	}

	public static float HeightPixels
	{
		get { return Screen.height; }
	}

	public static float XDPI
	{
		get { return Screen.dpi; }
	}

	public static float YDPI
	{
		get { return Screen.dpi; }
	}
}
