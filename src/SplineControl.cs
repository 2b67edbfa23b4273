using System;
using UnityEngine;

/// <summary>
/// Moves its object along a Spline: CurrentPos is the distance along the spline, Speed the
/// distance per second.
/// </summary>
public class SplineControl : MonoBehaviour
{
	public Spline mSpline;
	public float CurrentPos;
	public float Speed;
	public bool mEndReached;
	public bool FlipDirOnBackward;

	public virtual void Start()
	{
		throw new NotImplementedException();
	}

	public virtual void Update()
	{
		throw new NotImplementedException();
	}

	public void SetSpline(Spline inSpline)
	{
		throw new NotImplementedException();
	}

	public virtual void SetPosOnSpline(float p)
	{
		throw new NotImplementedException();
	}

	public void MoveOnSpline(float inDist)
	{
		throw new NotImplementedException();
	}
}
