// Stand-in for the device running the game (the start, host side): starts the engine stand-in on the
// boot scene and runs one typed command at a time (show, click, hold, type, key, tap, touch, wait,
// net, quit), each running the frames it needs; returns what was printed meanwhile. Tests drive it too.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;

public class Host
{
	// Frames run after an input so that its results are drawn.
	private const float SettleSeconds = 0.5f;

	private bool mQuit;

	public bool IsDone { get { return mQuit || EngineHost.QuitRequested; } }

	// Fresh engine, the host's scenes, the boot scene and its first second.
	public string Start()
	{
		mQuit = false;
		return Capture(() =>
		{
			EngineHost.Reset();
			Scenes.RegisterAll();
			EngineHost.LoadScene("Boot");
			EngineHost.Run(1f);
		});
	}

	public string Run(string commandLine)
	{
		string line = (commandLine ?? "").Trim();
		if (line.Length == 0) return "";
		int sp = line.IndexOf(' ');
		string cmd = (sp < 0 ? line : line.Substring(0, sp)).ToLowerInvariant();
		string rest = sp < 0 ? "" : line.Substring(sp + 1).Trim();
		switch (cmd)
		{
			case "show": return Show();
			case "click": return Click(rest);
			case "hold": return Hold(rest);
			case "type": return Type(rest);
			case "key": return Key(rest);
			case "tap": return Tap(rest);
			case "touch": return TouchScreen(rest);
			case "wait": return Wait(rest);
			case "net": return Net(rest);
			case "quit": mQuit = true; return "";
			default: return "unknown command: " + cmd + "\n";
		}
	}

	private static string Capture(Action action)
	{
		StringWriter sw = new StringWriter();
		TextWriter old = Console.Out;
		Console.SetOut(sw);
		try { action(); }
		catch (Exception e) { Debug.LogException(e); }
		finally { Console.SetOut(old); }
		return sw.ToString();
	}

	private static void Frames(int count, float settle)
	{
		for (int i = 0; i < count && !EngineHost.QuitRequested; i++) EngineHost.Frame();
		if (settle > 0f && !EngineHost.QuitRequested) EngineHost.Run(settle);
	}

	private static string NotThere(string item)
	{
		EngineHost.GuiEntry e = EngineHost.FindControl(item);
		if (e == null) return "unknown item: " + item + "\n";
		return item + " is disabled\n";
	}

	private string Click(string item)
	{
		if (item.Length == 0) return "usage: click ITEM\n";
		if (!EngineHost.Click(item)) return NotThere(item);
		return Capture(() => Frames(2, SettleSeconds));
	}

	private string Hold(string args)
	{
		int sp = args.LastIndexOf(' ');
		float seconds;
		if (sp < 0 || !float.TryParse(args.Substring(sp + 1), NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
			return "usage: hold ITEM SECONDS\n";
		string item = args.Substring(0, sp).Trim();
		if (!EngineHost.Hold(item, seconds)) return NotThere(item);
		return Capture(() =>
		{
			EngineHost.Run(seconds);
			Frames(1, SettleSeconds);
		});
	}

	private string Type(string args)
	{
		int sp = args.IndexOf(' ');
		string item = sp < 0 ? args : args.Substring(0, sp);
		string text = sp < 0 ? "" : args.Substring(sp + 1);
		if (item.Length == 0) return "usage: type ITEM TEXT\n";
		if (!EngineHost.Type(item, text)) return NotThere(item);
		return Capture(() => Frames(1, SettleSeconds));
	}

	private string Key(string args)
	{
		List<KeyCode> keys = new List<KeyCode>();
		foreach (string k in args.Split('+', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries))
		{
			KeyCode code;
			if (!Enum.TryParse(k, true, out code) || int.TryParse(k, out _)) return "unknown key: " + k + "\n";
			keys.Add(code);
		}
		if (keys.Count == 0) return "usage: key KEYCODE[+KEYCODE...]\n";
		EngineHost.PressKeys(keys.ToArray());
		return Capture(() => Frames(3, SettleSeconds));
	}

	private string Tap(string name)
	{
		GameObject target = GameObject.Find(name);
		if (target == null) return "unknown object: " + name + "\n";
		EngineHost.Tap(target);
		return Capture(() => Frames(2, SettleSeconds));
	}

	// Fingers on the screen at X,Y (pixels from the bottom left) for one frame, then lifted.
	private string TouchScreen(string args)
	{
		List<Touch> touches = new List<Touch>();
		foreach (string p in args.Split(' ', StringSplitOptions.RemoveEmptyEntries))
		{
			string[] xy = p.Split(',');
			float x = 0f, y = 0f;
			if (xy.Length != 2 || !float.TryParse(xy[0], NumberStyles.Float, CultureInfo.InvariantCulture, out x)
				|| !float.TryParse(xy[1], NumberStyles.Float, CultureInfo.InvariantCulture, out y))
				return "usage: touch X,Y [X,Y ...]\n";
			touches.Add(new Touch { fingerId = touches.Count, position = new Vector2(x, y), phase = TouchPhase.Began });
		}
		if (touches.Count == 0) return "usage: touch X,Y [X,Y ...]\n";
		EngineHost.SetTouches(touches.ToArray());
		return Capture(() => { Frames(1, 0f); EngineHost.SetTouches(); Frames(1, SettleSeconds); });
	}

	private string Wait(string args)
	{
		float seconds;
		if (!float.TryParse(args, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds) || seconds < 0f)
			return "usage: wait SECONDS\n";
		return Capture(() => { if (seconds > 0f) EngineHost.Run(seconds); });
	}

	private static string Net(string args)
	{
		string a = args.ToLowerInvariant();
		if (a != "on" && a != "off") return "usage: net on|off\n";
		EngineHost.Online = a == "on";
		return "network " + a + "\n";
	}

	// Each group (interface) or window that drew something in the last frame, with its items.
	private static string Show()
	{
		StringBuilder sb = new StringBuilder();
		List<string> order = new List<string>();
		Dictionary<string, List<EngineHost.GuiEntry>> groups = new Dictionary<string, List<EngineHost.GuiEntry>>();
		HashSet<string> windows = new HashSet<string>();
		foreach (EngineHost.GuiEntry e in EngineHost.GuiRecord)
		{
			string key = e.Kind == "Window" ? Join(e.Group, e.Text) : e.Group;
			if (!groups.ContainsKey(key)) { groups[key] = new List<EngineHost.GuiEntry>(); order.Add(key); }
			if (e.Kind == "Window") windows.Add(key);
			else groups[key].Add(e);
		}
		if (order.Count == 0) sb.Append("(nothing on screen)\n");
		foreach (string key in order)
		{
			sb.Append(windows.Contains(key) ? "[Window " + key + "]\n" : "[" + (key.Length == 0 ? "screen" : key) + "]\n");
			foreach (EngineHost.GuiEntry e in groups[key])
			{
				sb.Append("  ").Append(e.Kind);
				if (e.ControlName.Length > 0) sb.Append(' ').Append(e.ControlName);
				if (e.Text.Length > 0) sb.Append(" \"").Append(e.Text.Replace("\n", "\\n")).Append('"');
				if (!e.Enabled) sb.Append(" (disabled)");
				sb.Append('\n');
			}
		}
		// 3-D texts in the scene (the answers on a monster's arms): active, with their renderer on.
		bool heading = false;
		foreach (TextMesh tm in Resources.FindObjectsOfTypeAll(typeof(TextMesh)))
		{
			Renderer r = tm.GetComponent<Renderer>();
			if (!tm.gameObject.activeInHierarchy || (r != null && !r.enabled)) continue;
			if (!heading) { sb.Append("[scene]\n"); heading = true; }
			sb.Append("  TextMesh ").Append(PathOf(tm.transform)).Append(" \"").Append(tm.text).Append("\"\n");
		}
		return sb.ToString();
	}

	private static string PathOf(Transform t) { return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name; }

	private static string Join(string group, string name) { return string.IsNullOrEmpty(group) ? name ?? "" : group + "/" + name; }
}
