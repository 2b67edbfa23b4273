using UnityEngine;

/// <summary>
/// Base of a light animation: a subclass applies the animated value f (0..1) in UpdateValue.
/// </summary>
public class LtAnimBase : MonoBehaviour
{
	public virtual void UpdateValue(float f)
	{
	}
}
