using UnityEngine;

/// <summary>
/// Scrolls the texture of its object's material.
/// </summary>
public class GrScrollUV : MonoBehaviour
{
	public Material pMaterial
	{
		get { return GetComponent<Renderer>().material; }
	}
}
