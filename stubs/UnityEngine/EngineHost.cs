// Stand-in for the Unity engine's player loop and scene manager: the host's side of the engine
// stand-in. The host registers scenes and assets, runs frames, feeds input, switches the network and
// reads what OnGUI drew in the last frame. Not part of Unity's API.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public static partial class EngineHost
	{
		/// <summary>
		/// Every frame moves the game clock on by exactly this step, 1/30 of a second, whatever
		/// real time passes. In Unity, frame time follows the real frame rate.
		/// </summary>
		public const float FrameStep = 1f / 30f;

		public sealed class GuiEntry
		{
			public string Kind;
			public string Group;
			public string ControlName;
			public string Text;
			public bool Enabled;

			// "Group/Name", the name being the control name or, for unnamed controls, the text.
			public string Path { get { string n = string.IsNullOrEmpty(ControlName) ? Text : ControlName; return string.IsNullOrEmpty(Group) ? n : Group + "/" + n; } }
		}

		internal sealed class InvokeEntry
		{
			internal string mMethod;
			internal float mAt;
			internal float mRepeat;

			internal InvokeEntry(string method, float at, float repeat) { mMethod = method; mAt = at; mRepeat = repeat; }
		}

		private static readonly List<GameObject> sObjects = new List<GameObject>();
		private static readonly List<Object> sDestroyQueue = new List<Object>();
		private static readonly Dictionary<string, Action> sScenes = new Dictionary<string, Action>();
		private static readonly Dictionary<string, Func<Object>> sAssets = new Dictionary<string, Func<Object>>();
		private static readonly Dictionary<string, Object> sAssetCache = new Dictionary<string, Object>();
		private static readonly List<Action> sNextFrame = new List<Action>();
		private static readonly List<MonoBehaviour> sDeferred = new List<MonoBehaviour>();
		private static int sDeferDepth;
		private static int sAssetBuildDepth;
		private static string sPendingLevel;
		private static List<GuiEntry> sGuiRecord = new List<GuiEntry>();
		private static readonly Dictionary<(Type, string), MethodInfo> sMethods = new Dictionary<(Type, string), MethodInfo>();

		// The device's network: Application.internetReachability follows it.
		public static bool Online { get; set; } = true;
		public static bool QuitRequested { get; internal set; }
		public static int FrameCount { get; private set; }
		public static string LoadedScene { get; private set; } = "";

		// What OnGUI drew in the last frame.
		public static IReadOnlyList<GuiEntry> GuiRecord { get { return sGuiRecord; } }

		// ---- tables -------------------------------------------------------------------------

		public static void RegisterScene(string name, Action build) { sScenes[name] = build; }

		// path: a Resources path ("PfUiTitle") or "bundle/asset" ("RS_DATA/PfX.unity3d/PfX").
		public static void RegisterAsset(string path, Func<Object> make) { sAssets[path] = make; sAssetCache.Remove(path); }

		// ---- the loop -----------------------------------------------------------------------

		// Fresh engine for a test: every object goes, time 0, input and GUI record cleared,
		// PlayerPrefs reloaded from their file, tables emptied.
		public static void Reset()
		{
			foreach (GameObject go in sObjects.ToArray())
				if (!go.mDestroyed && go.transform.mParent == null) DestroyImmediate(go);
			sObjects.Clear();
			sDestroyQueue.Clear();
			sScenes.Clear();
			sAssets.Clear();
			sAssetCache.Clear();
			sNextFrame.Clear();
			sDeferred.Clear();
			sDeferDepth = 0;
			sAssetBuildDepth = 0;
			sPendingLevel = null;
			sGuiRecord = new List<GuiEntry>();
			Online = true;
			QuitRequested = false;
			FrameCount = 0;
			LoadedScene = "";
			Time.ResetClock();
			Input.ResetState();
			Physics.sTapTarget = null;
			Physics.sTapFrame = -1;
			ResetFixedSteps();
			GUI.ResetState();
			PlayerPrefs.Load();
			UnityEngine.Random.InitSeed();
			UnityEngine.Purchasing.PurchasingStandIn.ResetState();
		}

		// Loads the host's first scene now (later loads go through Application.LoadLevel).
		public static void LoadScene(string name) { LoadSceneNow(name); }

		public static void Run(float seconds)
		{
			int frames = Math.Max(1, (int)Math.Ceiling(seconds / FrameStep - 0.0001));
			for (int i = 0; i < frames && !QuitRequested; i++) Frame();
		}

		public static void Frame()
		{
			FrameCount++;
			Time.Advance(FrameStep);
			Input.BeginFrame();

			Action[] posted = sNextFrame.ToArray();
			sNextFrame.Clear();
			foreach (Action a in posted) Guard(a);

			foreach (MonoBehaviour mb in Behaviours())
			{
				if (mb.mStarted || !mb.mAwoken || !mb.isActiveAndEnabled) continue;
				mb.mStarted = true;
				CallMessage(mb, "Start");
			}
			RunInvokes();
			FixedSteps();
			foreach (MonoBehaviour mb in Behaviours())
				if (mb.mStarted && mb.isActiveAndEnabled) CallMessage(mb, "Update");
			RunCoroutines();
			foreach (MonoBehaviour mb in Behaviours())
				if (mb.mStarted && mb.isActiveAndEnabled) CallMessage(mb, "LateUpdate");
			ProcessDestroys();

			List<GuiEntry> record = new List<GuiEntry>();
			foreach (Event e in Input.FrameEvents())
			{
				GUI.BeginPass(e, e.type == EventType.Repaint ? record : null);
				foreach (MonoBehaviour mb in Behaviours())
				{
					if (!mb.isActiveAndEnabled || FindMethod(mb.GetType(), "OnGUI", 0) == null) continue;
					GUI.BeginScript();
					CallMessage(mb, "OnGUI");
				}
				GUI.EndPass();
			}
			sGuiRecord = record;
			ProcessDestroys();

			if (sPendingLevel != null)
			{
				string level = sPendingLevel;
				sPendingLevel = null;
				LoadSceneNow(level);
			}
		}

		// Runs an action at the start of the next frame (engine services answering later).
		public static void Post(Action action) { sNextFrame.Add(action); }

		// ---- input feeding ------------------------------------------------------------------

		public static void PressKeys(params KeyCode[] keys) { Input.Feed(keys); }
		public static void SetTouches(params Touch[] touches) { Input.mTouches = touches ?? new Touch[0]; }

		// Touches a scene object: the next frame has the mouse pressed, and the raycasts of that
		// frame hit it.
		public static void Tap(GameObject target)
		{
			Input.FeedMouse(0);
			Physics.sTapTarget = target;
			Physics.sTapFrame = FrameCount + 1;
		}

		// A GUI control drawn in the last frame, by "Name" or "Group/Name" ("#n" for the nth of that
		// path); null if none.
		public static GuiEntry FindControl(string path)
		{
			int nth;
			path = GUI.SplitNth(path, out nth);
			foreach (GuiEntry e in sGuiRecord)
				if (e.Kind != "Window" && GUI.PathMatches(e.Group, string.IsNullOrEmpty(e.ControlName) ? e.Text : e.ControlName, path) && --nth == 0) return e;
			return null;
		}

		// Click: press in the next frame, release in the one after. False if the control was not
		// drawn in the last frame or was drawn disabled.
		public static bool Click(string path) { return Hold(path, 0f); }

		public static bool Hold(string path, float seconds)
		{
			GuiEntry e = FindControl(path);
			if (e == null || !e.Enabled) return false;
			int frames = Math.Max(1, (int)Math.Round(seconds / FrameStep));
			GUI.SchedulePress(path, FrameCount + 1, FrameCount + frames);
			return true;
		}

		public static bool Type(string path, string text)
		{
			GuiEntry e = FindControl(path);
			if (e == null || !e.Enabled) return false;
			GUI.ScheduleType(path, text, FrameCount + 1);
			return true;
		}

		// ---- scenes ---------------------------------------------------------------------------

		internal static void RequestLevel(string name) { sPendingLevel = name; }

		private static void LoadSceneNow(string name)
		{
			Action build;
			if (!sScenes.TryGetValue(name, out build))
			{
				Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
				return;
			}
			// As Unity unloads a scene: every leaving script gets OnDisable before any gets OnDestroy.
			List<GameObject> leaving = new List<GameObject>();
			foreach (GameObject go in sObjects.ToArray())
				if (!go.mDestroyed && go.transform.mParent == null && !go.mDontDestroyOnLoad) leaving.Add(go);
			foreach (GameObject go in leaving)
			{
				List<MonoBehaviour> all = new List<MonoBehaviour>();
				Collect(go, all, false);
				foreach (MonoBehaviour mb in all) Sleep(mb);
			}
			foreach (GameObject go in leaving) DestroyImmediate(go);
			LoadedScene = name;
			BeginDefer();
			try { Guard(build); }
			finally { EndDefer(); }
		}

		internal static IEnumerable<GameObject> SceneObjects()
		{
			foreach (GameObject go in sObjects.ToArray())
				if (!go.mDestroyed) yield return go;
		}

		private static IEnumerable<MonoBehaviour> Behaviours()
		{
			foreach (GameObject go in sObjects.ToArray())
			{
				if (go.mDestroyed) continue;
				foreach (Component c in go.mComponents.ToArray())
					if (c is MonoBehaviour mb && !mb.mDestroyed) yield return mb;
			}
		}

		// ---- lifecycle ------------------------------------------------------------------------

		internal static void OnGameObjectCreated(GameObject go)
		{
			if (sAssetBuildDepth > 0) go.mIsAsset = true;
			else sObjects.Add(go);
		}

		internal static void OnComponentAdded(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null || c.gameObject.mIsAsset) return;
			if (sDeferDepth > 0) { sDeferred.Add(mb); return; }
			if (c.gameObject.activeInHierarchy) Wake(mb);
		}

		private static void BeginDefer() { sDeferDepth++; }

		private static void EndDefer()
		{
			if (--sDeferDepth > 0) return;
			MonoBehaviour[] list = sDeferred.ToArray();
			sDeferred.Clear();
			// An object wakes whole, as in Unity: each of its components gets Awake and OnEnable in order,
			// and while it wakes a script can't deactivate it (Unity refuses, logging an error).
			GameObject outer = sWaking;
			foreach (MonoBehaviour mb in list)
				if (!mb.mDestroyed && mb.gameObject.activeInHierarchy)
				{
					sWaking = mb.gameObject;
					Wake(mb);
				}
			sWaking = outer;
		}

		private static GameObject sWaking;

		internal static bool IsWaking(GameObject go) { return go == sWaking; }

		private static void Wake(MonoBehaviour mb)
		{
			if (!mb.mAwoken)
			{
				mb.mAwoken = true;
				CallMessage(mb, "Awake");
			}
			if (!mb.mDestroyed && mb.mEnabled && !mb.mOnEnableCalled && mb.gameObject.activeInHierarchy)
			{
				mb.mOnEnableCalled = true;
				CallMessage(mb, "OnEnable");
			}
		}

		private static void Sleep(MonoBehaviour mb)
		{
			if (!mb.mOnEnableCalled) return;
			mb.mOnEnableCalled = false;
			CallMessage(mb, "OnDisable");
		}

		private static List<MonoBehaviour> ActiveSubtree(GameObject go)
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (Component c in go.mComponents)
				if (c is MonoBehaviour mb && !mb.mDestroyed) list.Add(mb);
			foreach (Transform t in go.transform.mChildren.ToArray())
				Collect(t.gameObject, list, true);
			return list;
		}

		private static void Collect(GameObject go, List<MonoBehaviour> list, bool onlyActiveSelf)
		{
			if (onlyActiveSelf && !go.mActiveSelf) return;
			foreach (Component c in go.mComponents)
				if (c is MonoBehaviour mb && !mb.mDestroyed) list.Add(mb);
			foreach (Transform t in go.transform.mChildren.ToArray())
				Collect(t.gameObject, list, onlyActiveSelf);
		}

		internal static void OnActiveChanged(GameObject go, bool active)
		{
			if (go.mIsAsset) return;
			foreach (MonoBehaviour mb in ActiveSubtree(go))
			{
				if (mb.mDestroyed) continue;
				if (active)
				{
					if (sDeferDepth > 0 && sDeferred.Contains(mb)) continue;
					if (mb.gameObject.activeInHierarchy) Wake(mb);
				}
				else
				{
					Sleep(mb);
					foreach (Coroutine co in mb.mCoroutines.ToArray()) StopCoroutine(co);
				}
			}
		}

		internal static void OnEnabledChanged(Behaviour b)
		{
			MonoBehaviour mb = b as MonoBehaviour;
			if (mb == null || mb.gameObject == null || !mb.gameObject.activeInHierarchy) return;
			if (!mb.mAwoken) return;
			if (mb.mEnabled) Wake(mb);
			else Sleep(mb);
		}

		// ---- destroying -----------------------------------------------------------------------

		internal static void QueueDestroy(Object obj) { if (!sDestroyQueue.Contains(obj)) sDestroyQueue.Add(obj); }

		private static void ProcessDestroys()
		{
			for (int guard = 0; guard < 100; guard++)
			{
				List<Object> due = sDestroyQueue.FindAll(o => o.mDestroyAt <= Time.time + 0.0001f);
				if (due.Count == 0) return;
				sDestroyQueue.RemoveAll(o => due.Contains(o));
				foreach (Object o in due) DestroyImmediate(o);
			}
		}

		private static void DestroyImmediate(Object obj)
		{
			if (obj.mDestroyed) return;
			if (obj is GameObject go)
			{
				List<MonoBehaviour> all = new List<MonoBehaviour>();
				Collect(go, all, false);
				foreach (MonoBehaviour mb in all) Sleep(mb);
				foreach (MonoBehaviour mb in all)
				{
					foreach (Coroutine co in mb.mCoroutines.ToArray()) StopCoroutine(co);
					mb.mInvokes.Clear();
					if (mb.mAwoken) CallMessage(mb, "OnDestroy");
				}
				if (go.transform.mParent != null) go.transform.mParent.mChildren.Remove(go.transform);
				MarkDestroyed(go);
			}
			else if (obj is Transform)
			{
				Debug.LogError("Destroying the transform component is not allowed.");
			}
			else if (obj is Component c)
			{
				if (c is MonoBehaviour mb)
				{
					Sleep(mb);
					foreach (Coroutine co in mb.mCoroutines.ToArray()) StopCoroutine(co);
					mb.mInvokes.Clear();
					if (mb.mAwoken) CallMessage(mb, "OnDestroy");
				}
				if (c.gameObject != null) c.gameObject.mComponents.Remove(c);
				c.DestroyNow();
			}
			else obj.DestroyNow();
		}

		private static void MarkDestroyed(GameObject go)
		{
			foreach (Transform t in go.transform.mChildren.ToArray()) MarkDestroyed(t.gameObject);
			go.DestroyNow();
			sObjects.Remove(go);
		}

		// ---- script calls ---------------------------------------------------------------------

		private static MethodInfo FindMethod(Type type, string name, int paramCount)
		{
			var key = (type, name + "/" + paramCount);
			MethodInfo found;
			if (sMethods.TryGetValue(key, out found)) return found;
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length == paramCount && !m.IsGenericMethodDefinition) { found = m; break; }
				if (found != null) break;
			}
			sMethods[key] = found;
			return found;
		}

		// Calls a lifecycle message if the script has it; an IEnumerator Start runs as a coroutine.
		private static void CallMessage(MonoBehaviour mb, string name)
		{
			MethodInfo m = FindMethod(mb.GetType(), name, 0);
			if (m == null) return;
			object result = Invoke(mb, m, null);
			if (result is IEnumerator routine && !mb.mDestroyed) StartCoroutine(mb, routine);
		}

		private static object Invoke(object target, MethodInfo m, object[] args)
		{
			try { return m.Invoke(target, args); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
			catch (Exception e) { Debug.LogException(e); }
			return null;
		}

		internal static void Guard(Action a)
		{
			try { a(); }
			catch (Exception e) { Debug.LogException(e); }
		}

		internal static void SendMessage(GameObject go, string methodName, object value, bool hasValue, SendMessageOptions options)
		{
			bool received = go.activeInHierarchy && Deliver(go, methodName, value, hasValue);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		internal static void BroadcastMessage(GameObject go, string methodName, object value, bool hasValue, SendMessageOptions options)
		{
			bool received = false;
			if (go.activeInHierarchy)
			{
				List<GameObject> all = new List<GameObject>();
				CollectObjects(go, all);
				foreach (GameObject g in all)
					if (!g.mDestroyed && g.activeInHierarchy) received |= Deliver(g, methodName, value, hasValue);
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
		}

		private static void CollectObjects(GameObject go, List<GameObject> list)
		{
			list.Add(go);
			foreach (Transform t in go.transform.mChildren.ToArray()) CollectObjects(t.gameObject, list);
		}

		private static bool Deliver(GameObject go, string methodName, object value, bool hasValue)
		{
			bool received = false;
			foreach (Component c in go.mComponents.ToArray())
			{
				if (!(c is MonoBehaviour mb) || mb.mDestroyed) continue;
				MethodInfo m1 = FindMethod(mb.GetType(), methodName, 1);
				MethodInfo m0 = FindMethod(mb.GetType(), methodName, 0);
				if (m1 == null && m0 == null) continue;
				received = true;
				if (m1 != null && (hasValue || m0 == null))
				{
					Type pt = m1.GetParameters()[0].ParameterType;
					if (value == null ? !pt.IsValueType || Nullable.GetUnderlyingType(pt) != null : pt.IsInstanceOfType(value))
					{
						Invoke(mb, m1, new[] { value });
						continue;
					}
					if (m0 == null)
					{
						Debug.LogError("Failed to call function " + methodName + " of class " + mb.GetType().Name + "\nCalling function " + methodName + " with no parameters but the function requires 1.");
						continue;
					}
				}
				Invoke(mb, m0, null);
			}
			return received;
		}

		// ---- coroutines and Invoke ------------------------------------------------------------

		internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine)
		{
			if (routine == null) throw new NullReferenceException("routine is null");
			if (mb.gameObject == null || !mb.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine();
			co.mOwner = mb;
			co.mStack.Push(routine);
			mb.mCoroutines.Add(co);
			Step(co);
			return co;
		}

		internal static void StopCoroutine(Coroutine co)
		{
			co.mDone = true;
			if (co.mOwner != null) co.mOwner.mCoroutines.Remove(co);
		}

		private static void Step(Coroutine co)
		{
			co.mWaitFrame = -1;
			co.mResumeAt = -1f;
			co.mWaitFor = null;
			while (!co.mDone)
			{
				IEnumerator top = co.mStack.Peek();
				bool moved;
				try { moved = top.MoveNext(); }
				catch (Exception e)
				{
					Debug.LogException(e);
					StopCoroutine(co);
					return;
				}
				if (co.mDone) return;
				if (!moved)
				{
					co.mStack.Pop();
					if (co.mStack.Count == 0) { StopCoroutine(co); return; }
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator nested) { co.mStack.Push(nested); continue; }
				if (y is Coroutine other) { if (other.mDone) continue; co.mWaitFor = other; return; }
				if (y is WaitForSeconds w) { co.mResumeAt = Time.time + w.m_Seconds; return; }
				// An AsyncOperation that is yielded resumes in the next frame whether or not it is
				// done, as the line below does for any other value. Unity holds the coroutine
				// until the operation finishes.
				if (y is AsyncOperation op && op.isDone) { co.mWaitFrame = FrameCount; return; }
				// Any other yielded value, null included, resumes in the next frame's coroutine
				// pass, which runs after Update. In Unity, a yielded WaitForEndOfFrame resumes
				// late in the same frame.
				co.mWaitFrame = FrameCount;
				return;
			}
		}

		private static void RunCoroutines()
		{
			foreach (MonoBehaviour mb in Behaviours())
			{
				foreach (Coroutine co in mb.mCoroutines.ToArray())
				{
					if (co.mDone || mb.mDestroyed) continue;
					bool due = co.mWaitFor != null ? co.mWaitFor.mDone
						: co.mResumeAt >= 0f ? Time.time + 0.0001f >= co.mResumeAt
						: FrameCount > co.mWaitFrame;
					if (due) Step(co);
				}
			}
		}

		private static void RunInvokes()
		{
			foreach (MonoBehaviour mb in Behaviours())
			{
				foreach (InvokeEntry e in mb.mInvokes.ToArray())
				{
					if (mb.mDestroyed || e.mAt > Time.time + 0.0001f || !mb.mInvokes.Contains(e)) continue;
					if (e.mRepeat > 0f) e.mAt += e.mRepeat;
					else mb.mInvokes.Remove(e);
					MethodInfo m = FindMethod(mb.GetType(), e.mMethod, 0);
					if (m == null) Debug.LogError("Trying to Invoke method: " + mb.GetType().Name + "." + e.mMethod + " couldn't be called.");
					else Invoke(mb, m, null);
				}
			}
		}

		// ---- assets ---------------------------------------------------------------------------

		internal static Object LoadAsset(string path, Type type)
		{
			Object obj;
			if (sAssetCache.TryGetValue(path, out obj) && !obj.mDestroyed && type.IsInstanceOfType(obj)) return obj;
			Func<Object> make;
			if (sAssets.TryGetValue(path, out make))
			{
				sAssetBuildDepth++;
				try { obj = make(); }
				catch (Exception e) { Debug.LogException(e); obj = null; }
				finally { sAssetBuildDepth--; }
				if (obj != null && string.IsNullOrEmpty(obj.name)) obj.name = LastPart(path);
				if (obj != null && !type.IsInstanceOfType(obj)) return null;
			}
			else obj = Placeholder(path, type);
			if (obj != null) sAssetCache[path] = obj;
			return obj;
		}

		private static string LastPart(string path)
		{
			int i = path.LastIndexOf('/');
			return i < 0 ? path : path.Substring(i + 1);
		}

		// No table entry: a blank object of the asked kind carrying its name (no art in the stand-in):
		// a texture, audio clip, text, material or model. An unknown prefab (the project names them
		// "Pf...") or an untyped asset of no known file kind is missing: null, as in Unity.
		private static Object Placeholder(string path, Type type)
		{
			string name = LastPart(path);
			string ext = System.IO.Path.GetExtension(name).ToLowerInvariant();
			if (type == typeof(Object))
			{
				if (ext == ".png" || ext == ".jpg" || ext == ".tga") type = typeof(Texture2D);
				else if (ext == ".wav" || ext == ".mp3" || ext == ".ogg") type = typeof(AudioClip);
				else if (ext == ".fbx" || ext == ".obj") type = typeof(GameObject);
				else return null;
			}
			Object obj;
			// Unity's Resources.Load gives null for a path that holds no asset. Here, a texture,
			// clip, text or material path with nothing registered still gives a blank object.
			// LoadAsset then caches it under that path, so later loads of the path return the same
			// blank object.
			if (typeof(Texture).IsAssignableFrom(type)) obj = new Texture2D(0, 0);
			else if (type == typeof(AudioClip)) obj = new AudioClip();
			else if (type == typeof(TextAsset)) obj = new TextAsset("");
			else if (type == typeof(Material)) obj = new Material((Shader)null);
			else if (type == typeof(GameObject) && !name.StartsWith("Pf", StringComparison.Ordinal))
			{
				sAssetBuildDepth++;
				try { obj = new GameObject(name); }
				finally { sAssetBuildDepth--; }
			}
			else return null;
			obj.name = name;
			return obj;
		}

		internal static bool HasAssetsUnder(string prefix)
		{
			foreach (string key in sAssets.Keys)
				if (key.StartsWith(prefix, StringComparison.Ordinal)) return true;
			return false;
		}

		internal static IEnumerable<Object> LoadedAssets()
		{
			foreach (Object o in sAssetCache.Values)
				if (!o.mDestroyed) yield return o;
		}

		// ---- Instantiate ------------------------------------------------------------------------

		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			if (Object.IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject srcGo = original as GameObject ?? (original as Component)?.gameObject;
			if (srcGo == null)
			{
				// Other objects, such as a material or a data asset, get a memberwise copy that
				// goes no deeper. Any array or list they hold stays shared with the original,
				// whereas Unity's Instantiate gives the copy its own serialized data.
				Object copy = (Object)typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(original, null);
				copy.mDestroyed = false;
				copy.mDestroyPending = false;
				copy.name = original.name + "(Clone)";
				return copy;
			}
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			List<(Component, Component)> pairs = new List<(Component, Component)>();
			BeginDefer();
			GameObject root;
			try
			{
				root = CloneTree(srcGo, null, map, pairs);
				root.name = srcGo.name + "(Clone)";
				foreach ((Component src, Component dst) in pairs) CopyComponent(src, dst, map);
				if (position.HasValue) root.transform.mLocalPosition = position.Value;
				else root.transform.mLocalPosition = srcGo.transform.position;
				if (rotation.HasValue) root.transform.mLocalRotation = rotation.Value;
				else root.transform.mLocalRotation = srcGo.transform.rotation;
			}
			finally { EndDefer(); }
			if (original is Component oc) return (Object)map[oc];
			return root;
		}

		private static GameObject CloneTree(GameObject src, Transform parent, Dictionary<object, object> map, List<(Component, Component)> pairs)
		{
			GameObject dst = new GameObject(src.name);
			dst.mActiveSelf = src.mActiveSelf;
			dst.tag = src.tag;
			dst.layer = src.layer;
			map[src] = dst;
			if (parent != null)
			{
				dst.transform.mParent = parent;
				parent.mChildren.Add(dst.transform);
			}
			foreach (Component c in src.mComponents)
			{
				if (c.mDestroyed) continue;
				Component copy;
				if (c is Transform) copy = dst.transform;
				else
				{
					copy = (Component)Activator.CreateInstance(c.GetType(), true);
					copy.mGameObject = dst;
					dst.mComponents.Add(copy);
					OnComponentAdded(copy);
				}
				map[c] = copy;
				pairs.Add((c, copy));
			}
			foreach (Transform child in src.transform.mChildren)
				if (!child.mDestroyed) CloneTree(child.gameObject, dst.transform, map, pairs);
			return dst;
		}

		private static void CopyComponent(Component src, Component dst, Dictionary<object, object> map)
		{
			if (src is Transform st)
			{
				Transform dt = (Transform)dst;
				dt.mLocalPosition = st.mLocalPosition;
				dt.mLocalRotation = st.mLocalRotation;
				dt.mLocalScale = st.mLocalScale;
				return;
			}
			if (src is Behaviour sb) ((Behaviour)dst).mEnabled = sb.mEnabled;
			for (Type t = src.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
			{
				bool engineType = t.Assembly == typeof(Object).Assembly;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					// Engine components copy every field. References to objects in the copied tree
					// are remapped, but any other reference is shared. A cloned Renderer therefore
					// shares its material array with the original, and a cloned Animation shares
					// its state table. In Unity, each instance has its own.
					if (engineType) { f.SetValue(dst, CopyRef(f.GetValue(src), map)); continue; }
					if (!IsSerialized(f)) continue;
					object v;
					if (TryCopyValue(f.GetValue(src), f.FieldType, map, out v)) f.SetValue(dst, v);
				}
			}
		}

		private static object CopyRef(object v, Dictionary<object, object> map)
		{
			object m;
			if (v is Object && map.TryGetValue(v, out m)) return m;
			return v;
		}

		// Unity serializes public fields and [SerializeField] ones, not static/readonly/[NonSerialized].
		private static bool IsSerialized(FieldInfo f)
		{
			if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false)) return false;
			if (typeof(Delegate).IsAssignableFrom(f.FieldType)) return false;
			return f.IsPublic || f.IsDefined(typeof(SerializeField), true);
		}

		private static bool TryCopyValue(object v, Type declared, Dictionary<object, object> map, out object result)
		{
			result = null;
			if (v == null) return true;
			object mapped;
			Type t = v.GetType();
			if (v is Object)
			{
				result = map.TryGetValue(v, out mapped) ? mapped : v;
				return true;
			}
			if (t.IsPrimitive || t.IsEnum || v is string || v is decimal || t.IsValueType) { result = v; return true; }
			if (map.TryGetValue(v, out mapped)) { result = mapped; return true; }
			if (t.IsArray)
			{
				Array src = (Array)v;
				Type et = t.GetElementType();
				Array dst = Array.CreateInstance(et, src.Length);
				map[v] = dst;
				for (int i = 0; i < src.Length; i++)
				{
					object e;
					if (TryCopyValue(src.GetValue(i), et, map, out e)) dst.SetValue(e, i);
				}
				result = dst;
				return true;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList src = (IList)v;
				IList dst = (IList)Activator.CreateInstance(t);
				map[v] = dst;
				Type et = t.GetGenericArguments()[0];
				foreach (object item in src)
				{
					object e;
					dst.Add(TryCopyValue(item, et, map, out e) ? e : null);
				}
				result = dst;
				return true;
			}
			// Plain data classes of the project are copied field by field; library types are not serialized.
			if (t.Assembly == typeof(object).Assembly || typeof(Delegate).IsAssignableFrom(t) || t.Assembly == typeof(Object).Assembly) return false;
			// A project class is copied here without checking for System.Serializable, and its
			// serialized fields are copied deeply. Unity only keeps such a class through
			// Instantiate when the class carries that attribute.
			object copy = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, System.Type.EmptyTypes, null) != null
				? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
			// The map keeps identity, so a plain object reached through two fields gives both
			// copies one shared instance. Unity serializes each such reference inline as a copy of
			// its own.
			map[v] = copy;
			for (Type bt = t; bt != null && bt != typeof(object); bt = bt.BaseType)
			{
				foreach (FieldInfo f in bt.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!IsSerialized(f)) continue;
					object fv;
					if (TryCopyValue(f.GetValue(v), f.FieldType, map, out fv)) f.SetValue(copy, fv);
				}
			}
			result = copy;
			return true;
		}
	}
}
