// Stand-in for the Unity engine (UnityEngine.GameObject): components, active state, Find by name or
// path, tags, SendMessage/BroadcastMessage by reflection.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> mComponents = new List<Component>();
		internal bool mActiveSelf = true;
		internal bool mDontDestroyOnLoad;
		internal bool mIsAsset;
		private readonly Transform mTransform;

		/// <summary>
		/// Any string is accepted here, whereas Unity throws a UnityException when the tag is not
		/// defined in its tag manager.
		/// </summary>
		public string tag { get; set; } = "Untagged";
		/// <summary>
		/// Any int is stored here, whereas Unity accepts only layers 0 to 31 and logs an error for
		/// any other value.
		/// </summary>
		public int layer { get; set; }


		public GameObject(string name)
		{
			this.name = name;
			mTransform = new Transform();
			mTransform.mGameObject = this;
			mComponents.Add(mTransform);
			EngineHost.OnGameObjectCreated(this);
		}


		public Transform transform { get { return mTransform; } }
		public bool activeInHierarchy { get { return !mIsAsset && !mDestroyed && ActiveChain; } }

		internal bool ActiveChain
		{
			get
			{
				for (Transform t = mTransform; t != null; t = t.mParent)
					if (!t.mGameObject.mActiveSelf) return false;
				return true;
			}
		}

		public void SetActive(bool value)
		{
			if (mActiveSelf == value) return;
			if (EngineHost.IsWaking(this)) { Debug.LogError("GameObject is already being activated or deactivated."); return; }
			bool was = activeInHierarchy;
			mActiveSelf = value;
			bool now = activeInHierarchy;
			if (was != now) EngineHost.OnActiveChanged(this, now);
		}


		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type componentType)
		{
			if (componentType == typeof(Transform)) return mTransform;
			foreach (RequireComponent rc in componentType.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(rc.m_Type0) == null) AddComponent(rc.m_Type0);
			Component c = (Component)Activator.CreateInstance(componentType, true);
			c.mGameObject = this;
			mComponents.Add(c);
			EngineHost.OnComponentAdded(c);
			return c;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

		public Component GetComponent(Type type)
		{
			foreach (Component c in mComponents)
				if (!c.mDestroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}

		public Component GetComponent(string type)
		{
			// As Unity: the name resolves to a script class, matched with its subclasses.
			foreach (Component c in mComponents)
				for (Type t = c.GetType(); t != null && !c.mDestroyed; t = t.BaseType)
					if (t.Name == type) return c;
			return null;
		}

		public T[] GetComponents<T>()
		{
			List<T> list = new List<T>();
			foreach (Component c in mComponents)
				if (!c.mDestroyed && c is T t) list.Add(t);
			return list.ToArray();
		}

		public T GetComponentInChildren<T>() { return (T)(object)GetComponentInChildren(typeof(T)); }

		public Component GetComponentInChildren(Type type)
		{
			if (!ActiveChain) return null;
			Component c = GetComponent(type);
			if (c != null) return c;
			foreach (Transform child in mTransform.mChildren.ToArray())
			{
				c = child.mGameObject.GetComponentInChildren(type);
				if (c != null) return c;
			}
			return null;
		}

		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> list = new List<T>();
			CollectInChildren(list, includeInactive);
			return list.ToArray();
		}

		private void CollectInChildren<T>(List<T> list, bool includeInactive)
		{
			if (!includeInactive && !ActiveChain) return;
			list.AddRange(GetComponents<T>());
			foreach (Transform child in mTransform.mChildren.ToArray())
				child.mGameObject.CollectInChildren(list, includeInactive);
		}

		public void SendMessage(string methodName) { EngineHost.SendMessage(this, methodName, null, false, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { EngineHost.SendMessage(this, methodName, value, true, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { EngineHost.SendMessage(this, methodName, value, true, options); }
		public void SendMessage(string methodName, SendMessageOptions options) { EngineHost.SendMessage(this, methodName, null, false, options); }

		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options) { EngineHost.BroadcastMessage(this, methodName, parameter, true, options); }

		// Unity: a name finds an active object anywhere; a name with '/' is a path from a root object.
		public static GameObject Find(string name)
		{
			if (name == null) return null;
			if (name.Contains("/"))
			{
				string path = name.TrimStart('/');
				int cut = path.IndexOf('/');
				string rootName = cut < 0 ? path : path.Substring(0, cut);
				foreach (GameObject go in EngineHost.SceneObjects())
				{
					if (go.transform.mParent != null || go.name != rootName || !go.activeInHierarchy) continue;
					if (cut < 0) return go;
					Transform t = go.transform.Find(path.Substring(cut + 1));
					if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
				}
				return null;
			}
			foreach (GameObject go in EngineHost.SceneObjects())
				if (go.name == name && go.activeInHierarchy) return go;
			return null;
		}


		internal override void DestroyNow()
		{
			base.DestroyNow();
			foreach (Component c in mComponents) c.mDestroyed = true;
		}
	}
}
