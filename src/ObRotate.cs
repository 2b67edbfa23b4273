using UnityEngine;

/// <summary>
/// Spin settings of an object: _Speed in degrees per second around each axis.
/// </summary>
public class ObRotate : MonoBehaviour
{
	public Vector3 _Speed;
}
