using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Creates and keeps track of fired projectiles.
/// </summary>
public static class PrProjectileManager
{
	private static List<GameObject> mProjectiles = new List<GameObject>();

	/// <summary>
	/// A copy of the projectile prefab where the source stands (plus the offset in the source's
	/// frame), facing as the source does.
	/// </summary>
	public static GameObject FireAProjectile(GameObject inSource, Vector3 inOffset, GameObject inProjectile)
	{
		Transform source = inSource.transform;
		GameObject projectile = (GameObject)Object.Instantiate(inProjectile, source.TransformPoint(inOffset), source.rotation);
		mProjectiles.RemoveAll(p => p == null);
		mProjectiles.Add(projectile);
		return projectile;
	}

	public static void DestroyProjectile(GameObject inProjectile)
	{
		mProjectiles.Remove(inProjectile);
	}

	public static void DestroyAll()
	{
		foreach(GameObject projectile in mProjectiles)
		{
			if(projectile != null)
				Object.Destroy(projectile);
		}
		mProjectiles.Clear();
	}
}
