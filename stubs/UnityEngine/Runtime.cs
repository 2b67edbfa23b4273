// Stand-in for the Unity engine's runtime services: Time (simulated, fixed frame step), Application
// (scene loading through EngineHost, network switch, platform from GAME_PLATFORM, content root),
// Debug (console), Screen (fixed size), Physics (raycasts hit the object the host tapped),
// Resources/AssetBundle (EngineHost's asset table) and Shader.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8,
		Android = 11, LinuxPlayer = 13, LinuxEditor = 16, WSAPlayerX86 = 18, WSAPlayerX64 = 19, WSAPlayerARM = 20
	}

	public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }

	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

	public static class Time
	{
		private static float sTime;
		private static float sDeltaTime;
		private static float sRealtime;
		private static float sTimeScale = 1f;

		public static float time { get { return sTime; } }
		public static float deltaTime { get { return sDeltaTime; } }
		public static float realtimeSinceStartup { get { return sRealtime; } }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static int frameCount { get { return EngineHost.FrameCount; } }

		public static float timeScale
		{
			get { return sTimeScale; }
			set { sTimeScale = Math.Max(0f, value); }
		}

		internal static void Advance(float step)
		{
			sDeltaTime = step * sTimeScale;
			sTime += sDeltaTime;
			sRealtime += step;
		}

		internal static void ResetClock()
		{
			sTime = 0f;
			sDeltaTime = 0f;
			sRealtime = 0f;
			sTimeScale = 1f;
			fixedDeltaTime = 0.02f;
		}
	}

	public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

	public static class Application
	{
		private static string sContentRoot;

		public delegate void LogCallback(string condition, string stackTrace, LogType type);

		// Each message Debug logs (crash reporters listen).
		public static event LogCallback logMessageReceived;

		internal static void Logged(object message, string stackTrace, LogType type)
		{
			LogCallback cb = logMessageReceived;
			if (cb != null) cb(message == null ? "Null" : message.ToString(), stackTrace ?? "", type);
		}

		public static bool isEditor { get { return false; } }
		public static int targetFrameRate { get; set; } = -1;

		public static NetworkReachability internetReachability
		{
			get { return EngineHost.Online ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable; }
		}

		public static RuntimePlatform platform
		{
			get
			{
				RuntimePlatform p;
				string s = Environment.GetEnvironmentVariable("GAME_PLATFORM");
				return !string.IsNullOrEmpty(s) && Enum.TryParse(s, true, out p) ? p : RuntimePlatform.Android;
			}
		}

		// The application id of the build (env GAME_IDENTIFIER).
		public static string identifier
		{
			get { return Environment.GetEnvironmentVariable("GAME_IDENTIFIER") ?? "com.example.cyclegame"; }
		}

		// A writable folder: the one holding the PlayerPrefs file.
		public static string dataPath
		{
			get
			{
				string dir = Path.GetDirectoryName(Path.GetFullPath(PlayerPrefs.FilePath));
				Directory.CreateDirectory(dir);
				return dir;
			}
		}

		// The content root: env GAME_CONTENT, else the nearest "content" folder above the current
		// directory or the app's base directory.
		public static string streamingAssetsPath
		{
			get
			{
				string env = Environment.GetEnvironmentVariable("GAME_CONTENT");
				if (!string.IsNullOrEmpty(env)) return Path.GetFullPath(env);
				if (sContentRoot == null)
					sContentRoot = FindContent(Directory.GetCurrentDirectory()) ?? FindContent(AppContext.BaseDirectory) ?? Path.GetFullPath("content");
				return sContentRoot;
			}
		}

		private static string FindContent(string start)
		{
			for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
			{
				string c = Path.Combine(d.FullName, "content");
				if (Directory.Exists(c)) return c;
			}
			return null;
		}

		// At the end of the current frame the non-persistent objects go and the scene is built.
		public static void LoadLevel(string name) { EngineHost.RequestLevel(name); }

		public static void Quit()
		{
			PlayerPrefs.Save();
			EngineHost.QuitRequested = true;
		}

		public static void OpenURL(string url) { Console.Out.WriteLine("OpenURL " + url); }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.Out.WriteLine("[Log] " + message); Application.Logged(message, null, LogType.Log); }
		public static void LogWarning(object message) { Console.Out.WriteLine("[Warning] " + message); Application.Logged(message, null, LogType.Warning); }
		public static void LogError(object message) { Console.Out.WriteLine("[Error] " + message); Application.Logged(message, null, LogType.Error); }

		// As Unity's console shows it: type and message, then the top stack frames.
		public static void LogException(Exception exception)
		{
			Console.Out.WriteLine("[Exception] " + exception.GetType().Name + ": " + exception.Message);
			string trace = exception.StackTrace;
			int shown = 0;
			foreach (string line in (trace ?? "").Split('\n'))
			{
				string l = line.Trim();
				if (l.Length == 0 || l.Contains("System.Reflection.") || l.Contains("InvokeStub_")) continue;
				Console.Out.WriteLine("  " + l);
				if (++shown == 4) break;
			}
			Application.Logged(exception.GetType().Name + ": " + exception.Message, trace, LogType.Exception);
		}

	}

	public enum ScreenOrientation { Portrait = 1, LandscapeLeft = 3 }

	public static class Screen
	{
		// Turned to portrait, the screen's width and height swap.
		public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
		public static int width { get { return orientation == ScreenOrientation.Portrait ? 768 : 1024; } }
		public static int height { get { return orientation == ScreenOrientation.Portrait ? 1024 : 768; } }
		// The stand-in device: a 1024x768 tablet at 160 dots per inch (an 8-inch screen).
		public static float dpi { get { return 160f; } }
		public static Rect safeArea { get { return new Rect(0f, 0f, width, height); } }
	}

	public static class Physics
	{
		internal static GameObject sTapTarget;
		internal static int sTapFrame = -1;

		// No physics simulation: a ray hits the object the host tapped for this frame.
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit();
			if (EngineHost.FrameCount != sTapFrame || sTapTarget == null || !sTapTarget.activeInHierarchy) return false;
			Collider c = sTapTarget.GetComponentInChildren<Collider>();
			hitInfo.m_Collider = c;
			return Vector3.Distance(ray.origin, sTapTarget.transform.position) <= maxDistance;
		}

	}

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get { return true; } }
	}

	public static class Resources
	{
		public static Object Load(string path) { return EngineHost.LoadAsset(path, typeof(Object)); }
		public static Object Load(string path, Type systemTypeInstance) { return EngineHost.LoadAsset(path, systemTypeInstance); }

		public static Object[] FindObjectsOfTypeAll(Type type)
		{
			List<Object> list = new List<Object>();
			foreach (GameObject go in EngineHost.SceneObjects())
			{
				if (type.IsInstanceOfType(go)) list.Add(go);
				foreach (Component c in go.mComponents)
					if (!c.mDestroyed && type.IsInstanceOfType(c)) list.Add(c);
			}
			foreach (Object o in EngineHost.LoadedAssets())
				if (type.IsInstanceOfType(o) && !list.Contains(o)) list.Add(o);
			Array typed = Array.CreateInstance(type, list.Count);
			for (int i = 0; i < list.Count; i++) typed.SetValue(list[i], i);
			return typed as Object[] ?? list.ToArray();
		}

		// The stand-in keeps loaded assets in its table until the engine is reset.
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
	}

	public sealed class AssetBundle : Object
	{
		internal AssetBundle(string name) { this.name = name; }

		// The bundle is named by its path under the content root ("RS_DATA/PfUiX.unity3d"); it exists
		// when the host's asset table holds assets under that name.
		public static AssetBundle LoadFromFile(string path)
		{
			string root = Application.streamingAssetsPath;
			string full = Path.GetFullPath(path);
			string name = full.StartsWith(root, StringComparison.Ordinal) ? full.Substring(root.Length).TrimStart('/', '\\') : path;
			name = name.Replace('\\', '/');
			return EngineHost.HasAssetsUnder(name + "/") ? new AssetBundle(name) : null;
		}

		public Object LoadAsset(string name) { return EngineHost.LoadAsset(this.name + "/" + name, typeof(Object)); }
		public Object LoadAsset(string name, Type type) { return EngineHost.LoadAsset(this.name + "/" + name, type); }

		public void Unload(bool unloadAllLoadedObjects) { Destroy(this); }
	}

	public sealed class Shader : Object
	{
		private Shader() { }

		public static Shader Find(string name) { Shader s = new Shader(); s.name = name; return s; }
	}
}
