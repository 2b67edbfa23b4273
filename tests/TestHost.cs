using System;
using System.IO;
using System.Linq;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the player host on a fresh PlayerPrefs file and reads the screen as `show` prints it.
/// </summary>
public class TestHost
{
	public readonly Host Host = new Host();

	public TestHost()
	{
		string dir = Path.Combine(Path.GetTempPath(), "cycle-tests", Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		Environment.SetEnvironmentVariable("GAME_PLAYERPREFS", Path.Combine(dir, "playerprefs.json"));
		Host.Start();
	}

	public string Run(params string[] commands)
	{
		return string.Concat(commands.Select(c => Host.Run(c)));
	}

	/// <summary>The lines `show` prints under one interface, or null when it is not on screen.</summary>
	public string Screen(string ui)
	{
		string[] lines = Host.Run("show").Split('\n');
		int start = Array.IndexOf(lines, "[" + ui + "]");
		if (start < 0)
			return null;
		return string.Join("\n", lines.Skip(start + 1).TakeWhile(l => l.StartsWith("  ")));
	}
}
