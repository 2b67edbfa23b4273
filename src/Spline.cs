using System;
using UnityEngine;

/// <summary>
/// A path in space measured by its linear length.
/// </summary>
public class Spline
{
	public float mLinearLength;

	/// <summary>
	/// Position and rotation at a distance along the spline; returns the distance used.
	/// </summary>
	public float GetPosQuatByDist(float inDist, ref Vector3 outPos, ref Quaternion outQuat)
	{
		throw new NotImplementedException();
	}

	/// <summary>
	/// The same for callers passing out arguments. C# cannot overload on ref/out alone, so the
	/// distance is taken as double here (a float argument converts to it).
	/// </summary>
	public float GetPosQuatByDist(double inDist, out Vector3 outPos, out Quaternion outQuat)
	{
		throw new NotImplementedException();
	}
}
