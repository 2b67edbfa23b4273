using System;
using UnityEngine;

/// <summary>
/// Creates and keeps track of fired projectiles.
/// </summary>
public static class PrProjectileManager
{
	public static GameObject FireAProjectile(GameObject inSource, Vector3 inOffset, GameObject inProjectile)
	{
		throw new NotImplementedException();
	}

	public static void DestroyProjectile(GameObject inProjectile)
	{
		throw new NotImplementedException();
	}

	public static void DestroyAll()
	{
		throw new NotImplementedException();
	}
}
