using UnityEngine;

/// <summary>
/// Spins its object: _Speed in degrees per second around each axis, while enabled.
/// </summary>
public class ObRotate : MonoBehaviour
{
	public Vector3 _Speed;

	void Update()
	{
		transform.Rotate(_Speed * Time.deltaTime);
	}
}
