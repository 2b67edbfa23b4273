using UnityEngine;

public class CycleObRotate : MonoBehaviour
{
	public Vector3 _Speed;

	private Transform mTransform;

	// Use this for initialization
	void Start ()
	{
		mTransform = transform;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (!CycleGameManager.pInstance._Paused)
		{
			// Rotation is in degrees per second on each axis, and it stops while the game is
			// paused.
			mTransform.Rotate(_Speed.x * Time.deltaTime, _Speed.y * Time.deltaTime, _Speed.z * Time.deltaTime);
		}
	}
}
