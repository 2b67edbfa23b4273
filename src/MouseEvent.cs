using UnityEngine;

/// <summary>
/// Mouse handling component of a world object; callers only switch it on and off.
/// </summary>
public class MouseEvent : MonoBehaviour
{
}
