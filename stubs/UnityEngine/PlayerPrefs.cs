// Stand-in for the Unity engine's PlayerPrefs: kept in a JSON file named by env GAME_PLAYERPREFS
// (default ~/.cycle-game/playerprefs.json), written on every change as the device keeps it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		private sealed class Store
		{
			public Dictionary<string, int> Ints { get; set; } = new Dictionary<string, int>();
			public Dictionary<string, float> Floats { get; set; } = new Dictionary<string, float>();
			public Dictionary<string, string> Strings { get; set; } = new Dictionary<string, string>();
		}

		private static Store sStore;

		internal static string FilePath
		{
			get
			{
				string env = Environment.GetEnvironmentVariable("GAME_PLAYERPREFS");
				if (!string.IsNullOrEmpty(env)) return env;
				return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".cycle-game", "playerprefs.json");
			}
		}

		private static Store Data { get { if (sStore == null) Load(); return sStore; } }

		internal static void Load()
		{
			sStore = new Store();
			string path = FilePath;
			if (!File.Exists(path)) return;
			try { sStore = JsonSerializer.Deserialize<Store>(File.ReadAllText(path)) ?? new Store(); }
			catch (Exception e) { Debug.LogError("PlayerPrefs: could not read " + path + ": " + e.Message); }
		}

		public static void Save()
		{
			string path = FilePath;
			string dir = Path.GetDirectoryName(Path.GetFullPath(path));
			Directory.CreateDirectory(dir);
			File.WriteAllText(path, JsonSerializer.Serialize(Data));
		}

		private static void Remove(string key)
		{
			Data.Ints.Remove(key);
			Data.Floats.Remove(key);
			Data.Strings.Remove(key);
		}

		/// <summary>
		/// Every setter, and DeleteKey, writes the whole file at once; Unity keeps changes in
		/// memory and writes them on Save or when the application quits.
		/// </summary>
		public static void SetInt(string key, int value) { Remove(key); Data.Ints[key] = value; Save(); }
		public static void SetFloat(string key, float value) { Remove(key); Data.Floats[key] = value; Save(); }
		public static void SetString(string key, string value) { Remove(key); Data.Strings[key] = value ?? ""; Save(); }

		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { int v; return Data.Ints.TryGetValue(key, out v) ? v : defaultValue; }
		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		public static float GetFloat(string key, float defaultValue) { float v; return Data.Floats.TryGetValue(key, out v) ? v : defaultValue; }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { string v; return Data.Strings.TryGetValue(key, out v) ? v : defaultValue; }

		public static bool HasKey(string key) { return Data.Ints.ContainsKey(key) || Data.Floats.ContainsKey(key) || Data.Strings.ContainsKey(key); }
		public static void DeleteKey(string key) { Remove(key); Save(); }
	}
}
