/*
 * Opens the in-game command console through TestHost the way a user does, and checks what its
 * commands change in the running game. When a password is given, Open writes its lowercase MD5 hex
 * digest into the live ProductConfig before the key chord and corner touch, and then unlocks the
 * console with it. Enter types one line and returns the console window's text, which the tests
 * search for each command's reply.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using Xunit;

public class ConsoleTests
{
	const string Corners = "touch 10,10 10,760 1014,10 1014,760";

	// Opens the console as a user does (Ctrl+Shift+`, then the four-corner touch that draws it);
	// with a password, the test first puts its MD5 hash where the shipped config has none.
	static TestHost Open(string password)
	{
		TestHost t = new TestHost();
		Open(t, password);
		return t;
	}

	internal static void Open(TestHost t, string password)
	{
		if (password != null)
		{
			object config = t.Get("ProductConfig", "pInstance");
			// Lowercase hex of the MD5 of the UTF-8 bytes. With a null password nothing is
			// written, and the console stays locked, as the first test checks.
			string hash = Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(password))).ToLowerInvariant();
			config.GetType().GetField("ConsolePassword").SetValue(config, hash);
		}
		t.Run("key LeftControl+LeftShift+BackQuote", Corners);
		if (password != null)
			Assert.Contains("Console unlocked.", Enter(t, password));
	}

	// Types a line into the console's text field and presses Return; returns the console's lines.
	internal static string Enter(TestHost t, string line)
	{
		t.Run("type COMMAND_ENTRY " + line, "key Return");
		return t.Screen("Window Command Console");
	}

	[Fact]
	public void WithNoShippedPasswordTheConsoleStaysLocked()
	{
		TestHost t = Open(null);
		// A command given while locked is refused, and the debug level keeps its starting 0.
		string console = Enter(t, "Debug 5");
		Assert.Contains("Console locked.  No password found.  Can't unlock", console);
		Assert.DoesNotContain("Debug Level", console);
		Assert.Equal(0, t.Get("UtDebug", "_Level"));
	}

	[Fact]
	public void UnlockedCommandsChangeWhatTheyName()
	{
		TestHost t = Open("open sesame");
		Assert.Contains("DebugMask <mask> <1|0>", Enter(t, "Help"));
		// This command has no reply to check. Its effect is read from the console's rect at the
		// end.
		Enter(t, "Set Console Size 600 300");
		Assert.Contains("Debug Level = 15", Enter(t, "Debug 15"));
		// 4294967289 is 0xFFFFFFFF minus 6: every bit set except the two bits in 6.
		Assert.Contains("DebugMask is 4294967289", Enter(t, "DebugMask 6 0"));
		Assert.Contains("GDPR Set to False", Enter(t, "GDPR 0"));
		Assert.Contains("!!!ERROR!!! Invalid command.", Enter(t, "Teleport 3"));
		// A command that throws on its argument (the logged exception) runs once, not each frame after.
		Assert.Throws<Xunit.Sdk.FailException>(() => Enter(t, "Debug x"));
		// Exactly one echoed "Debug x" label after another second shows that the line was not run
		// again.
		Assert.Single(t.Run("wait 1", "show").Split('\n'), l => l == "  Label \"Debug x\"");

		dynamic rect = t.Get("UiConsole", "_Rect");
		Assert.Equal(600f, (float)rect.width);
		Assert.Equal(300f, (float)rect.height);
		Assert.Equal(15, t.Get("UtDebug", "_Level"));
		dynamic login = t.Get("LoginManager", "pInstance");
		Assert.False((bool)login._EnableGDPR);
	}

	[Fact]
	public void TutorialCommandsSwitchTheCompletedCheckAndResetTheRecord()
	{
		TestHost t = Open("open sesame");
		Type data = t.Type("ProductData");
		data.GetMethod("AddTutorial").Invoke(null, new object[] { "Intro" });
		// StartTutorial returning false is read as the completed tutorial being skipped.
		Func<bool> skipped = () => !(bool)t.Type("TutorialManager").GetMethod("StartTutorial").Invoke(null, new object[] { null, "Intro", true, 2, null });
		Assert.True(skipped());

		Assert.Contains("Check siwtched to True", Enter(t, "Tutorial Completed Check 1"));
		Assert.True((bool)t.Get("TutorialManager", "mIgnoreCompletedCheck"));
		// Without an argument the command turns the ignore flag off again, so the completed
		// tutorial is skipped once more.
		Assert.Contains("Check siwtched to False", Enter(t, "Tutorial Completed Check"));
		Assert.True(skipped());

		Assert.Contains("Tutorial Completion Data reseted", Enter(t, "Tutorial Completed Reset"));
		// After the reset the record no longer counts "Intro" as complete.
		Assert.False((bool)data.GetMethod("TutorialComplete").Invoke(null, new object[] { "Intro" }));
	}

	[Fact]
	public void ReporterStartsWithItsIdsAndReportsTheTestException()
	{
		TestHost t = Open("open sesame");
		t.Run("type COMMAND_ENTRY HA Crash", "key Return");
		// The Crash line is entered first. The output of the LogEx step then carries both the
		// logged exception and the reporter's line for it.
		string log = t.Run("type COMMAND_ENTRY HA LogEx", "key Return");
		Assert.Contains("[Exception] NullReferenceException: NRE Exception to test HockeyApp", log);
		Assert.Contains("HockeyApp (stand-in): would report to app id sandbox-lite-app-id: NullReferenceException", log);
	}

	[Fact]
	public void LeakOverlayCountsAndDumpsTheLiveObjects()
	{
		TestHost t = new TestHost();
		// The overlay shows Obj 0 until Update takes a count.
		Assert.Contains("Obj 0", t.Screen("screen"));
		t.Run("click Update");
		Assert.DoesNotContain("Obj 0", t.Screen("screen"));

		Assert.Contains(">>>>>>>>>>> Dump report", t.Run("click Dump"));
		t.Run("click DumpOne", "click DumpTwo");
		// Each dump button writes its own file in the host's folder: the first lists GameObjects
		// and the second Components.
		Assert.Contains("**GameObject : UiTitle", File.ReadAllText(Path.Combine(t.Folder, "DumpOne.txt")));
		Assert.Contains("**Component : UiConsole (UiConsole)", File.ReadAllText(Path.Combine(t.Folder, "DumpTwo.txt")));
	}
}
