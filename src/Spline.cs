using UnityEngine;

/// <summary>
/// A path in space measured by its linear length: straight segments through points (world
/// space), the rotation at a point facing along its segment.
/// </summary>
public class Spline
{
	public float mLinearLength;

	private Vector3[] mPoints;
	private float[] mDists;

	public Spline(Vector3[] inPoints)
	{
		mPoints = inPoints;
		mDists = new float[inPoints.Length];
		for(int i = 1; i < inPoints.Length; i++)
			mDists[i] = mDists[i - 1] + Vector3.Distance(inPoints[i - 1], inPoints[i]);
		mLinearLength = mDists[inPoints.Length - 1];
	}

	/// <summary>
	/// Position and rotation at a distance along the spline (kept between 0 and the length);
	/// returns the distance used.
	/// </summary>
	public float GetPosQuatByDist(float inDist, ref Vector3 outPos, ref Quaternion outQuat)
	{
		float dist = Mathf.Clamp(inDist, 0f, mLinearLength);
		int seg = 1;
		while(seg < mPoints.Length - 1 && mDists[seg] < dist)
			seg++;
		float len = mDists[seg] - mDists[seg - 1];
		float t = len > 0f ? (dist - mDists[seg - 1]) / len : 0f;
		outPos = Vector3.Lerp(mPoints[seg - 1], mPoints[seg], t);
		outQuat = Quaternion.LookRotation(mPoints[seg] - mPoints[seg - 1]);
		return dist;
	}

	/// <summary>
	/// The same for callers passing out arguments. C# cannot overload on ref/out alone, so the
	/// distance is taken as double here (a float argument converts to it).
	/// </summary>
	public float GetPosQuatByDist(double inDist, out Vector3 outPos, out Quaternion outQuat)
	{
		outPos = Vector3.zero;
		outQuat = Quaternion.identity;
		return GetPosQuatByDist((float)inDist, ref outPos, ref outQuat);
	}
}
