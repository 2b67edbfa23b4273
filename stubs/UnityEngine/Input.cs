// Stand-in for the Unity engine's input (Input, Touch, TouchPhase, KeyCode, Event, EventType): what
// the host feeds through EngineHost (keys pressed for one frame, mouse, touches, acceleration).
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		BackQuote = 96,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Delete = 127,
		UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
		F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
		RightShift = 303, LeftShift = 304, RightControl = 305, LeftControl = 306, RightAlt = 307, LeftAlt = 308,
		Mouse0 = 323, Mouse1 = 324, Mouse2 = 325
	}

	public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
	}

	public enum EventType { MouseDown = 0, MouseUp = 1, KeyDown = 4, KeyUp = 5, Repaint = 7, Layout = 8 }

	public class Event
	{
		public EventType type { get; set; }
		public KeyCode keyCode { get; set; }

		// The event OnGUI is handling now (null outside OnGUI).
		public static Event current { get; internal set; }
	}

	public static class Input
	{
		private static readonly HashSet<KeyCode> sHeld = new HashSet<KeyCode>();
		private static readonly HashSet<KeyCode> sDown = new HashSet<KeyCode>();
		private static readonly HashSet<KeyCode> sUp = new HashSet<KeyCode>();
		private static readonly List<KeyCode[]> sPending = new List<KeyCode[]>();
		private static readonly Dictionary<KeyCode, int> sRelease = new Dictionary<KeyCode, int>();
		/// <summary>
		/// Only Jump, Fire and Fire1 exist here, so GetButton throws for names such as Horizontal,
		/// Vertical, Fire2, Submit or Cancel, which Unity's default input manager defines.
		/// </summary>
		private static readonly Dictionary<string, KeyCode[]> sButtons = new Dictionary<string, KeyCode[]>
		{
			// the input manager's virtual buttons
			{ "Jump", new[] { KeyCode.Space } },
			{ "Fire", new[] { KeyCode.LeftControl, KeyCode.Mouse0 } },
			{ "Fire1", new[] { KeyCode.LeftControl, KeyCode.Mouse0 } },
		};
		internal static Vector3 mMousePosition;
		internal static Touch[] mTouches = new Touch[0];
		internal static Vector3 mAcceleration = new Vector3(0f, 0f, -1f);

		public static Vector3 mousePosition { get { return mMousePosition; } }
		public static Vector3 acceleration { get { return mAcceleration; } }
		public static Touch[] touches { get { return (Touch[])mTouches.Clone(); } }
		public static int touchCount { get { return mTouches.Length; } }
		public static Touch GetTouch(int index) { return mTouches[index]; }

		public static bool GetKey(KeyCode key) { return sHeld.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return sDown.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return sUp.Contains(key); }

		public static bool GetMouseButtonDown(int button) { return sDown.Contains(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonUp(int button) { return sUp.Contains(KeyCode.Mouse0 + button); }

		public static bool GetButton(string buttonName)
		{
			KeyCode[] keys;
			if (!sButtons.TryGetValue(buttonName, out keys)) throw new System.ArgumentException("Input Button " + buttonName + " is not setup.\n To change the input settings use: Edit -> Settings -> Input");
			foreach (KeyCode k in keys) if (sHeld.Contains(k)) return true;
			return false;
		}

		// Everything reads as released for the rest of this frame.
		public static void ResetInputAxes()
		{
			sHeld.Clear();
			sDown.Clear();
			sUp.Clear();
		}

		internal static void Feed(KeyCode[] keys) { sPending.Add(keys); }
		internal static void FeedMouse(int button) { sPending.Add(new[] { KeyCode.Mouse0 + button }); }

		// A chord goes down together; its last key comes up the next frame, the keys held with it
		// (modifiers) one frame later, as fingers do.
		internal static void BeginFrame()
		{
			sDown.Clear();
			sUp.Clear();
			foreach (KeyCode k in new List<KeyCode>(sRelease.Keys))
			{
				if (--sRelease[k] > 0) continue;
				sRelease.Remove(k);
				sHeld.Remove(k);
				sUp.Add(k);
			}
			foreach (KeyCode[] chord in sPending)
			{
				for (int i = 0; i < chord.Length; i++)
				{
					sHeld.Add(chord[i]);
					sDown.Add(chord[i]);
					sRelease[chord[i]] = i == chord.Length - 1 ? 1 : 2;
				}
			}
			sPending.Clear();
		}

		// The GUI events of this frame: key presses and releases, then the repaint.
		internal static List<Event> FrameEvents()
		{
			List<Event> list = new List<Event>();
			// Mouse buttons give no MouseDown or MouseUp events here, though Unity's OnGUI
			// receives them.
			foreach (KeyCode k in sDown) if (k < KeyCode.Mouse0) list.Add(new Event { type = EventType.KeyDown, keyCode = k });
			foreach (KeyCode k in sUp) if (k < KeyCode.Mouse0) list.Add(new Event { type = EventType.KeyUp, keyCode = k });
			// No Layout event is ever added here; Unity sends Layout events to OnGUI while
			// useGUILayout is true.
			list.Add(new Event { type = EventType.Repaint });
			return list;
		}

		internal static void ResetState()
		{
			sHeld.Clear();
			sDown.Clear();
			sUp.Clear();
			sPending.Clear();
			sRelease.Clear();
			mMousePosition = Vector3.zero;
			mTouches = new Touch[0];
			mAcceleration = new Vector3(0f, 0f, -1f);
		}
	}
}
