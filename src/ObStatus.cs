using UnityEngine;

/// <summary>
/// Ready flag of a scene object, set by whoever finishes preparing it.
/// </summary>
public class ObStatus : MonoBehaviour
{
	public bool pIsReady { get; set; }
}
