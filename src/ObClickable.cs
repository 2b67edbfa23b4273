using UnityEngine;

/// <summary>
/// A scene object that takes clicks while active; with _UseGlobalActive it also follows the
/// global switch pGlobalActive.
/// </summary>
public class ObClickable : MonoBehaviour
{
	public bool _Active;
	public bool _UseGlobalActive;

	public static bool pGlobalActive { get; set; }

	public virtual bool IsActive()
	{
		return _Active && (!_UseGlobalActive || pGlobalActive);
	}
}
