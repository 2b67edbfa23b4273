using System;

/// <summary>
/// The device display's size in pixels and its pixel density.
/// </summary>
public static class DisplayMetricsAndroid
{
	public static float WidthPixels
	{
		get { throw new NotImplementedException("DisplayMetricsAndroid: more-games screen (later job)"); }
	}

	public static float HeightPixels
	{
		get { throw new NotImplementedException("DisplayMetricsAndroid: more-games screen (later job)"); }
	}

	public static float XDPI
	{
		get { throw new NotImplementedException("DisplayMetricsAndroid: more-games screen (later job)"); }
	}

	public static float YDPI
	{
		get { throw new NotImplementedException("DisplayMetricsAndroid: more-games screen (later job)"); }
	}
}
