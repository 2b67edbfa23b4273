using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.Loader;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the player host as a fresh program: its assemblies (engine stand-in, game, server
/// stand-in) are loaded anew for each test, so no static state carries over from another test.
/// PlayerPrefs and the server state go to files of this test's own; Random draws a fixed sequence. Reads the screen as `show` prints it.
/// </summary>
public class TestHost
{
	readonly AssemblyLoadContext mContext;
	readonly dynamic mHost;
	public readonly string Folder;

	public TestHost()
	{
		Folder = Path.Combine(Path.GetTempPath(), "cycle-tests", Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(Folder);
		Environment.SetEnvironmentVariable("GAME_PLAYERPREFS", Path.Combine(Folder, "playerprefs.json"));
		Environment.SetEnvironmentVariable("GAME_SERVER_STATE", Path.Combine(Folder, "server.json"));
		Environment.SetEnvironmentVariable("GAME_CONTENT", Path.Combine(SourceRoot(), "content"));
		Environment.SetEnvironmentVariable("GAME_SEED", "1");
		mContext = new ProgramContext();
		mHost = Activator.CreateInstance(Type("Host"));
		NoException((string)mHost.Start());
	}

	static string SourceRoot([CallerFilePath] string file = "")
	{
		return Path.GetDirectoryName(Path.GetDirectoryName(file));
	}

	public bool IsDone { get { return mHost.IsDone; } }

	public string Run(params string[] commands)
	{
		return NoException(string.Concat(commands.Select(c => (string)mHost.Run(c))));
	}

	/// <summary>Fails the test when the program logged an exception (but the crash reporter's own test one).</summary>
	static string NoException(string log)
	{
		foreach (string line in log.Split('\n'))
			if (line.StartsWith("[Exception]") && !line.Contains("NRE Exception to test HockeyApp"))
				Assert.Fail("the program logged an exception:\n" + log);
		return log;
	}

	/// <summary>The lines `show` prints under one interface, or null when it is not on screen.</summary>
	public string Screen(string ui)
	{
		string[] lines = Run("show").Split('\n');
		int start = Array.IndexOf(lines, "[" + ui + "]");
		if (start < 0)
			return null;
		return string.Join("\n", lines.Skip(start + 1).TakeWhile(l => l.StartsWith("  ")));
	}

	/// <summary>A fresh program on the hub, reached offline through the title's Play.</summary>
	public static TestHost Offline(bool tutorialDone)
	{
		TestHost t = new TestHost();
		if (tutorialDone)
			t.TutorialDone();
		t.Run("net off", "click BtnPlay", "wait 2");
		return t;
	}

	/// <summary>A fresh program on the hub, online as the device's guest (a logged-in player), name picked.</summary>
	public static TestHost Guest(bool tutorialDone = false)
	{
		TestHost t = new TestHost();
		if (tutorialDone)
			t.TutorialDone();
		t.Run("click BtnPlay", "click BtnGuest", "wait 3", "click CheckBtn", "wait 3");
		return t;
	}

	/// <summary>The first ride's tutorial recorded as done, as an earlier session would leave it.</summary>
	public void TutorialDone()
	{
		Type("ProductData").GetMethod("AddTutorial").Invoke(null, new object[] { "BlasterCycle" });
	}

	/// <summary>Sends the login tab's form (by default the account of the tests' own server setups); returns the log.</summary>
	public string LogIn(string email = "ann@example.com", string password = "secret1", bool remember = false)
	{
		Run("click BtnLoginTab", "type TxtEditEmailLogin " + email, "type TxtEditPasswordLogin " + password);
		return Run(remember ? "click BtnRememberMe" : "wait 0", "click BtnLogin", "wait 1");
	}

	/// <summary>The program's server stand-in (its assembly is loaded on the first look-up).</summary>
	public dynamic Server { get { return Get("GameServer.Server", "pInstance"); } }

	/// <summary>The id of a child player of the server's state by name, and a fresh token of it.</summary>
	public static string Id(dynamic s, string name)
	{
		foreach (dynamic u in s.State.Accounts.Users)
			if (u.UserName == name && u.ParentID != null)
				return u.UserID;
		return null;
	}

	public static string Token(dynamic s, string name)
	{
		return s.NewToken(Id(s, name));
	}

	/// <summary>A type of this program's own copy of the assemblies (for a test's own setup calls).</summary>
	public Type Type(string fullName)
	{
		for (int pass = 0; pass < 2; pass++)
		{
			foreach (Assembly a in mContext.Assemblies)
			{
				Type t = a.GetType(fullName);
				if (t != null)
					return t;
			}
			// Not used by the program yet: load what its assemblies reference, as the program would.
			foreach (Assembly a in mContext.Assemblies.ToArray())
				foreach (AssemblyName name in a.GetReferencedAssemblies())
					mContext.LoadFromAssemblyName(name);
		}
		throw new ArgumentException("no type " + fullName);
	}

	/// <summary>Reads or sets a static field or property of the program's copy.</summary>
	public object Get(string typeName, string member)
	{
		Type t = Type(typeName);
		const BindingFlags all = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
		FieldInfo f = t.GetField(member, all);
		return f != null ? f.GetValue(null) : t.GetProperty(member, all).GetValue(null);
	}

	public void Set(string typeName, string member, object value)
	{
		Type t = Type(typeName);
		const BindingFlags all = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
		FieldInfo f = t.GetField(member, all);
		if (f != null)
			f.SetValue(null, value);
		else
			t.GetProperty(member, all).SetValue(null, value);
	}

	/// <summary>Loads the program's assemblies from the test's folder, each test its own copy.</summary>
	class ProgramContext : AssemblyLoadContext
	{
		public ProgramContext() : base(isCollectible: true)
		{
			LoadFromAssemblyPath(Path.Combine(AppContext.BaseDirectory, "Player.dll"));
		}

		protected override Assembly Load(AssemblyName name)
		{
			if (name.Name == "Tests" || name.Name.StartsWith("xunit") || name.Name.StartsWith("System") || name.Name.StartsWith("Microsoft"))
				return null;
			string path = Path.Combine(AppContext.BaseDirectory, name.Name + ".dll");
			return File.Exists(path) ? LoadFromAssemblyPath(path) : null;
		}
	}
}
