/*
 * Serializable weapon fire-marker data; _Rotation and _PositionOffsetZ are runtime-only and never
 * serialized.
 */
using UnityEngine;

[System.Serializable]
public class CycleWeaponData
{
	public Transform _FireMarkers;
	
	[System.NonSerialized]
	public float _Rotation = 0.0f;
	
	[System.NonSerialized]
	public float _PositionOffsetZ = 0.0f;
}

public class CycleWeapon : MonoBehaviour
{
	public CycleWeaponData[] _WeaponData;
}
