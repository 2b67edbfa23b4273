// Stand-in for the Unity engine (UnityEngine.Object): base of every engine object; name, Destroy,
// DontDestroyOnLoad, Instantiate (deep copy of a GameObject with its components, their serialized
// field values and children) and Unity's "destroyed object equals null" rule.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		private string mName = "";
		internal bool mDestroyed;
		internal bool mDestroyPending;
		internal float mDestroyAt;

		public string name
		{
			get { return NameGet(); }
			set { NameSet(value); }
		}

		internal virtual string NameGet() { return mName; }
		internal virtual void NameSet(string value) { mName = value ?? ""; }

		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		public static implicit operator bool(Object obj) { return !IsNull(obj); }

		internal static bool IsNull(Object obj) { return obj is null || obj.mDestroyed; }

		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public override bool Equals(object other)
		{
			if (other is Object o) return this == o;
			return other == null && IsNull(this);
		}

		public override int GetHashCode() { return base.GetHashCode(); }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }

		// The object goes at the end of the frame (or after t seconds), as in Unity.
		public static void Destroy(Object obj, float t)
		{
			if (IsNull(obj)) return;
			obj.mDestroyPending = true;
			obj.mDestroyAt = Time.time + t;
			EngineHost.QueueDestroy(obj);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject;
			if (go == null && target is Component c) go = c.gameObject;
			if (go != null) go.transform.root.gameObject.mDontDestroyOnLoad = true;
		}

		public static Object Instantiate(Object original)
		{
			return EngineHost.Clone(original, null, null);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return EngineHost.Clone(original, position, rotation);
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)EngineHost.Clone(original, null, null);
		}

		// Engine-internal cleanup when the object is really destroyed.
		internal virtual void DestroyNow() { mDestroyed = true; }
	}
}
