// Stand-in for the Unity engine's physics step: FixedUpdate at the fixed time step, and trigger
// contacts found by a plain overlap test of the colliders' world bounds after each step
// (OnTriggerEnter(other) to the scripts of both colliders' objects when they start to overlap).
// No physics simulation: nothing is moved, nothing collides solidly.
using System.Collections.Generic;

namespace UnityEngine
{
	public static partial class EngineHost
	{
		private static float sFixedTime;
		private static HashSet<(Collider, Collider)> sContacts = new HashSet<(Collider, Collider)>();

		private static void ResetFixedSteps()
		{
			sFixedTime = 0f;
			sContacts.Clear();
		}

		// As many fixed steps as fit in the time that passed since the last one.
		private static void FixedSteps()
		{
			sFixedTime += Time.deltaTime;
			while (sFixedTime >= Time.fixedDeltaTime && Time.fixedDeltaTime > 0f)
			{
				sFixedTime -= Time.fixedDeltaTime;
				foreach (MonoBehaviour mb in Behaviours())
					if (mb.mStarted && mb.isActiveAndEnabled) CallMessage(mb, "FixedUpdate");
				TriggerContacts();
			}
		}

		private static void TriggerContacts()
		{
			List<Collider> colliders = new List<Collider>();
			List<Bounds> bounds = new List<Bounds>();
			foreach (GameObject go in SceneObjects())
			{
				if (!go.activeInHierarchy) continue;
				foreach (Component c in go.mComponents)
				{
					if (c is Collider col && !col.mDestroyed && col.enabled)
					{
						colliders.Add(col);
						bounds.Add(col.bounds);
					}
				}
			}
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			List<(Collider, Collider)> entered = new List<(Collider, Collider)>();
			for (int i = 0; i < colliders.Count; i++)
			{
				for (int j = i + 1; j < colliders.Count; j++)
				{
					if (colliders[i].gameObject == colliders[j].gameObject || !bounds[i].Intersects(bounds[j])) continue;
					var pair = (colliders[i], colliders[j]);
					now.Add(pair);
					if (!sContacts.Contains(pair)) entered.Add(pair);
				}
			}
			sContacts = now;
			foreach ((Collider a, Collider b) in entered)
			{
				if (!a.mDestroyed && a.gameObject.activeInHierarchy && !b.mDestroyed)
					SendMessage(a.gameObject, "OnTriggerEnter", b, true, SendMessageOptions.DontRequireReceiver);
				if (!b.mDestroyed && b.gameObject.activeInHierarchy && !a.mDestroyed)
					SendMessage(b.gameObject, "OnTriggerEnter", a, true, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}

namespace UnityEngine
{
	// An axis-aligned box in world space.
	public struct Bounds
	{
		public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }

		public Vector3 center { get; set; }
		public Vector3 size { get; set; }
		public Vector3 extents { get { return size * 0.5f; } }
		public Vector3 min { get { return center - extents; } }
		public Vector3 max { get { return center + extents; } }

		public bool Intersects(Bounds other)
		{
			return min.x <= other.max.x && max.x >= other.min.x && min.y <= other.max.y && max.y >= other.min.y
				&& min.z <= other.max.z && max.z >= other.min.z;
		}

		// The box around a local box (center, size) of a transform, turned and scaled as it is.
		internal static Bounds Around(Transform t, Vector3 center, Vector3 size)
		{
			Vector3 lo = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
			Vector3 hi = new Vector3(float.MinValue, float.MinValue, float.MinValue);
			for (int i = 0; i < 8; i++)
			{
				Vector3 corner = center + Vector3.Scale(size * 0.5f, new Vector3((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1));
				Vector3 p = t.TransformPoint(corner);
				lo = new Vector3(Mathf.Min(lo.x, p.x), Mathf.Min(lo.y, p.y), Mathf.Min(lo.z, p.z));
				hi = new Vector3(Mathf.Max(hi.x, p.x), Mathf.Max(hi.y, p.y), Mathf.Max(hi.z, p.z));
			}
			return new Bounds((lo + hi) * 0.5f, hi - lo);
		}
	}
}
