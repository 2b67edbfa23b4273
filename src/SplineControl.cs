using UnityEngine;

/// <summary>
/// Moves its object along a Spline: CurrentPos is the distance along the spline, Speed the
/// distance per second. An object that carries its own path (a track, the intro camera) lists
/// its points in _SplinePoints (local to the object); Start builds the spline from them where
/// the object stands.
/// </summary>
public class SplineControl : MonoBehaviour
{
	public Spline mSpline;
	public float CurrentPos;
	public float Speed;
	public bool mEndReached;
	public bool FlipDirOnBackward = true;
	public Vector3[] _SplinePoints;

	public virtual void Start()
	{
		if(mSpline == null && _SplinePoints != null && _SplinePoints.Length > 1)
		{
			Vector3[] points = new Vector3[_SplinePoints.Length];
			for(int i = 0; i < points.Length; i++)
				points[i] = transform.TransformPoint(_SplinePoints[i]);
			mSpline = new Spline(points);
		}
	}

	public virtual void Update()
	{
		if(mSpline != null && Speed != 0f)
			MoveOnSpline(Speed * Time.deltaTime);
	}

	public void SetSpline(Spline inSpline)
	{
		mSpline = inSpline;
		mEndReached = false;
	}

	/// <summary>
	/// Puts the object at distance p on the spline, facing along it (backwards while moving
	/// backwards when FlipDirOnBackward); the end of the spline stops it there.
	/// </summary>
	public virtual void SetPosOnSpline(float p)
	{
		Vector3 pos = Vector3.zero;
		Quaternion rot = Quaternion.identity;
		CurrentPos = mSpline.GetPosQuatByDist(p, ref pos, ref rot);
		mEndReached = p >= mSpline.mLinearLength;
		if(FlipDirOnBackward && Speed < 0f)
			rot = rot * Quaternion.Euler(0f, 180f, 0f);
		transform.position = pos;
		transform.rotation = rot;
	}

	public void MoveOnSpline(float inDist)
	{
		SetPosOnSpline(CurrentPos + inDist);
	}
}
