// Stand-in for the Unity engine's immediate-mode GUI (GUI, GUISkin, GUIStyle, GUIStyleState): nothing
// is rendered; each control drawn in the repaint pass of OnGUI is recorded (kind, group path, control
// name, text, enabled) for the host, and a control the host clicks, holds or types into answers as
// Unity's would.
using System.Collections.Generic;

namespace UnityEngine
{
	public class GUIStyleState
	{
		public Texture2D background;
	}

	public class GUIStyle
	{
		public GUIStyleState normal = new GUIStyleState();
		public GUIStyleState hover = new GUIStyleState();
		public GUIStyleState active = new GUIStyleState();
	}

	public sealed class GUISkin : Object
	{
		public GUIStyle button = new GUIStyle();
	}

	public static class GUI
	{
		public delegate void WindowFunction(int id);

		private static List<EngineHost.GuiEntry> sRecord;
		private static bool sRepaint;
		private static readonly List<string> sGroups = new List<string>();
		private static string sNextName;
		private static int sScrollDepth;
		private static string sFocused = "";
		private static string sPressPath;
		private static int sPressFrom;
		private static int sPressTo;
		private static string sTypePath;
		private static string sTypeText;
		private static int sTypeFrame;

		public static bool enabled { get; set; } = true;
		public static bool changed { get; set; }
		public static Color contentColor { get; set; } = Color.white;
		public static Color backgroundColor { get; set; } = Color.white;
		public static GUISkin skin { get; set; } = new GUISkin();

		// ---- host side ----

		internal static void ResetState()
		{
			sRecord = null;
			sRepaint = false;
			sGroups.Clear();
			sNextName = null;
			sFocused = "";
			sPressPath = null;
			sTypePath = null;
			enabled = true;
			changed = false;
			Event.current = null;
		}

		internal static void SchedulePress(string path, int from, int to) { sPressPath = path; sPressFrom = from; sPressTo = to; }
		internal static void ScheduleType(string path, string text, int frame) { sTypePath = path; sTypeText = text; sTypeFrame = frame; }

		internal static void BeginPass(Event e, List<EngineHost.GuiEntry> record)
		{
			Event.current = e;
			sRecord = record;
			sRepaint = e.type == EventType.Repaint;
			sGroups.Clear();
			sNextName = null;
			sScrollDepth = 0;
			enabled = true;
			changed = false;
		}

		// Each script's OnGUI starts with fresh GUI state.
		internal static void BeginScript()
		{
			sGroups.Clear();
			sNextName = null;
			sScrollDepth = 0;
			enabled = true;
		}

		internal static void EndPass()
		{
			Event.current = null;
			sRecord = null;
			sGroups.Clear();
		}

		internal static bool PathMatches(string group, string name, string path)
		{
			string full = string.IsNullOrEmpty(group) ? name : group + "/" + name;
			return full == path || full.EndsWith("/" + path, System.StringComparison.Ordinal);
		}

		private static EngineHost.GuiEntry Draw(string kind, string text)
		{
			EngineHost.GuiEntry e = new EngineHost.GuiEntry();
			e.Kind = kind;
			e.Group = string.Join("/", sGroups);
			e.ControlName = sNextName ?? "";
			e.Text = text ?? "";
			e.Enabled = enabled;
			sNextName = null;
			if (sRecord != null) sRecord.Add(e);
			return e;
		}

		private static string NameOf(EngineHost.GuiEntry e) { return string.IsNullOrEmpty(e.ControlName) ? e.Text : e.ControlName; }

		// "Name#2": the second control drawn under that path (rows duplicated from one template share
		// their names); without "#n" the first one.
		internal static string SplitNth(string path, out int nth)
		{
			int hash = path.LastIndexOf('#');
			if (hash > 0 && int.TryParse(path.Substring(hash + 1), out nth) && nth > 0) return path.Substring(0, hash);
			nth = 1;
			return path;
		}

		private static int sPressSeenFrame = -1;
		private static int sPressSeen;

		// Only one control takes the press: the nth drawn under the path in this frame.
		private static bool Pressed(EngineHost.GuiEntry e, bool firstFrameOnly)
		{
			if (!sRepaint || sPressPath == null) return false;
			int f = EngineHost.FrameCount;
			if (f < sPressFrom || f > (firstFrameOnly ? sPressFrom : sPressTo)) return false;
			int nth;
			if (!PathMatches(e.Group, NameOf(e), SplitNth(sPressPath, out nth))) return false;
			if (sPressSeenFrame != f) { sPressSeenFrame = f; sPressSeen = 0; }
			return ++sPressSeen == nth && e.Enabled;
		}

		private static string Typed(EngineHost.GuiEntry e, string text)
		{
			if (!e.Enabled || sTypePath == null || EngineHost.FrameCount != sTypeFrame || !PathMatches(e.Group, NameOf(e), sTypePath)) return text;
			if (text != sTypeText) changed = true;
			return sTypeText;
		}

		// ---- controls ----

		public static void Label(Rect position, string text) { Draw("Label", text); }

		public static bool Button(Rect position, string text) { return Pressed(Draw("Button", text), true); }
		public static bool RepeatButton(Rect position, string text) { return Pressed(Draw("RepeatButton", text), false); }

		public static bool Toggle(Rect position, bool value, string text)
		{
			if (Pressed(Draw("Toggle", text), true)) { changed = true; return !value; }
			return value;
		}

		public static string TextField(Rect position, string text)
		{
			EngineHost.GuiEntry e = Draw("TextField", text);
			string result = Typed(e, text);
			e.Text = result ?? "";
			return result;
		}

		public static string TextField(Rect position, string text, int maxLength)
		{
			string result = TextField(position, text);
			return result != null && maxLength > 0 && result.Length > maxLength ? result.Substring(0, maxLength) : result;
		}

		// The record shows the mask, never the password.
		public static string PasswordField(Rect position, string password, char maskChar)
		{
			EngineHost.GuiEntry e = Draw("PasswordField", "");
			string result = Typed(e, password);
			e.Text = new string(maskChar, result != null ? result.Length : 0);
			return result;
		}

		public static string PasswordField(Rect position, string password, char maskChar, int maxLength)
		{
			string result = PasswordField(position, password, maskChar);
			return result != null && maxLength > 0 && result.Length > maxLength ? result.Substring(0, maxLength) : result;
		}

		public static void BeginGroup(Rect position, string text) { sGroups.Add(text ?? ""); }
		public static void EndGroup() { if (sGroups.Count > 0) sGroups.RemoveAt(sGroups.Count - 1); }

		public static Rect Window(int id, Rect clientRect, WindowFunction func, string text)
		{
			Draw("Window", text);
			sGroups.Add(text ?? "");
			try { func(id); }
			finally { sGroups.RemoveAt(sGroups.Count - 1); }
			return clientRect;
		}

		// Unity moves the window on a mouse drag; the host sends no drag, so the window stays put.
		public static void DragWindow() { }

		// The host sends no scroll input: the view keeps its position.
		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect) { sScrollDepth++; return scrollPosition; }
		public static void EndScrollView() { if (sScrollDepth > 0) sScrollDepth--; }

		public static void SetNextControlName(string name) { sNextName = name; }
		public static void FocusControl(string name) { sFocused = name ?? ""; }
	}
}
