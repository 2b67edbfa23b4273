using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Xunit;

/// <summary>High scores, the leaderboard and achievements (with the console's achievement cheats).</summary>
public class ScoresTests
{
	[Fact]
	public void ConsoleCheatsAwardAchievementsWithPopUpsTheBoardAndTheServer()
	{
		TestHost t = TestHost.Guest();
		ConsoleTests.Open(t, "pw");
		// Two levels reached: their pop-ups slide in one after the other; on the hub the board lists
		// what has slid out (the first).
		ConsoleTests.Enter(t, "DodgeEnemies 100");
		t.Run("wait 0.5");
		Assert.Contains("\"Dodge 20 enemies\"", t.Screen("PfUiPopUpAchieveMents(Clone)"));
		t.Run("wait 3.5");
		Assert.Contains("\"Dodge 100 enemies\"", t.Screen("PfUiPopUpAchieveMents(Clone)"));
		string board = t.Run("show");
		Assert.Contains("TxtAchieveMent \"Dodge 20 enemies\"", board);
		Assert.DoesNotContain("TxtAchieveMent \"Dodge 100", board);
		t.Run("click OkBtn", "wait 3");
		Assert.Contains("TxtAchieveMent \"Dodge 100 enemies\"", t.Run("show"));
		t.Run("click OkBtn");
		Assert.Null(t.Screen("PfUIAchievementBoard(Clone)"));
		// A level done is not awarded again; a Beat cheat completes its group.
		ConsoleTests.Enter(t, "DodgeEnemies 20");
		ConsoleTests.Enter(t, "BeatAddition");
		t.Run("wait 0.5");
		Assert.Contains("\"Beat the Addition boss\"", t.Screen("PfUiPopUpAchieveMents(Clone)"));

		// The server keeps them: a fresh load of the list marks them done.
		dynamic s = t.Server;
		Assert.Equal(3, (int)s.State.Scores.Tasks.Count);
		t.Run("click BtnLeaderBoards", "wait 1", "click BtnAchieveMents", "wait 1", "click BtnAchieveMent#2", "wait 1");
		string detail = t.Screen("PfUiAchievementDB(Clone)");
		Assert.Contains("\"Dodge 100 enemies.\"", detail);
		Assert.Contains("AchieveMentPic\n", detail + "\n");
	}

	// Another device's guest sends a score (the server's own setup for a test).
	static void ScoreOfAnotherPlayer(dynamic s, string device, int score)
	{
		XElement login = XElement.Parse((string)s.Call("LoginGuest", "app", device, "en-US", "").Text);
		string token = login.Descendants("UserLoginInfo").Single().Element("ApiToken").Value;
		Assert.Null((string)s.Call("SetScore", token, "BlasterCycle", "0", "1", score.ToString()).Error);
	}

	[Fact]
	public void OnlineTheHubShowsTheServersTopTenAndTheLeaderboardMyScores()
	{
		TestHost t = TestHost.Guest();
		dynamic s = t.Server;
		for (int i = 1; i <= 11; i++)
			ScoreOfAnotherPlayer(s, "device" + i, i * 100);
		t.Run("click BtnHighScores", "wait 1");
		string board = t.Screen("PfUiHighScores(Clone)");
		Assert.Equal(10, Regex.Matches(board, "TxtScore").Count);
		Assert.Matches("TxtRank \"1\"\n  Label TxtName \"Guest\"\n  Label TxtScore \"1100\"", board);
		Assert.DoesNotContain("TxtScore \"100\"", board);
		t.Run("click BtnClose");
		Assert.Contains("BtnPlay", t.Screen("UiHBSocial"));

		// The leaderboard's own tab: only this player's scores (none yet).
		t.Run("click BtnLeaderBoards", "wait 1");
		Assert.Contains("No scores yet.", t.Screen("PfUiHighScores(Clone)"));
		Assert.DoesNotContain("BtnClose", t.Screen("PfUiHighScores(Clone)"));
		t.Run("click BtnClose", "wait 1");
		Assert.Null(t.Screen("PfUiLeaderBoard(Clone)"));
		Assert.Contains("BtnPlay", t.Screen("UiHBSocial"));
	}

	[Fact]
	public void OfflineTheHubShowsTheDevicesTableOrTheAlertAndTheLeaderboardNeedsALogin()
	{
		// Logged out: the device's table, ten blank rows with no game played.
		TestHost t = new TestHost();
		t.Run("net off", "click BtnPlay", "wait 2", "click BtnHighScores");
		string table = t.Screen("UiHighScoresOffline");
		Assert.Equal(10, Regex.Matches(table, "TxtPlayerScore").Count);
		Assert.DoesNotMatch("TxtPlayerScore \"\\d", table);
		t.Run("click BtnOK");
		Assert.Null(t.Screen("UiHighScoresOffline"));
		// The leaderboard online while logged out: the hub says so.
		t.Run("net on", "click BtnLeaderBoards");
		Assert.Contains("Please Login First.", t.Run("show"));
		Assert.Null(t.Screen("PfUiLeaderBoard(Clone)"));

		// Logged in and offline: the alert (the scores are online).
		t = TestHost.Guest();
		t.Run("net off", "click BtnHighScores");
		Assert.Contains("No internet connection", t.Run("show"));
		Assert.Null(t.Screen("UiHighScoresOffline"));
	}

	// From the hub with the tutorial done: a game on Addition / Sums to 10 / Easy, fired at first
	// (`shots` times), ridden to game over; OK ends it (after the achievement board, if any). Returns the score.
	static string mBoard;

	static string PlayToGameOver(TestHost t, int shots)
	{
		t.Run("click BtnPlay", "wait 2", "click PacketName0", "wait 1", "click LevelName0", "click DiffMenu/PacketTemplate#1", "wait 5");
		for (int i = 0; i < shots; i++)
			t.Run("key Space", "wait 0.5", "key UpArrow", "wait 0.5");
		string end = RaceTests.RideUntil(t, "UiEndGameDB");
		t.Run("click BtnOK", "wait 2");
		mBoard = t.Screen("PfUIAchievementBoard(Clone)");
		if (mBoard != null)
			t.Run("click OkBtn", "wait 2");
		return Regex.Match(end, "TxtScoreNum \"(-?\\d+)\"").Groups[1].Value;
	}

	[Fact]
	public void GameEndsPutTheScoreOnTheLocalTableOfflineAndOnTheServersTableOnline()
	{
		TestHost t = TestHost.Offline(true);
		// The hub's own table seen first does not keep the game's end from going back to the hub.
		t.Run("click BtnHighScores", "click BtnOK");
		string first = PlayToGameOver(t, 0);
		Assert.Contains("could not be reached", t.Screen("PfUiHighScores(Clone)"));
		t.Run("click BtnClose", "wait 2");
		Assert.Contains("BtnPlay", t.Screen("UiHBSocial"));
		string second = PlayToGameOver(t, 6);
		Assert.NotEqual(first, second);
		// The device's table keeps both (the board shows only scores above 0).
		Array table = (Array)t.Type("HighScoreList").GetField("HighScoreData").GetValue(t.Type("HighScoreList").GetMethod("GetHighScores").Invoke(null, null));
		Assert.Equal(new[] { first, second }.OrderByDescending(int.Parse), table.Cast<object>().Select(d => d.GetType().GetField("HighScore").GetValue(d).ToString()));

		t = TestHost.Guest(true);
		string score = PlayToGameOver(t, 0);
		// The boss beaten on the way awarded its achievement: the board showed it at the end.
		Assert.Contains("TxtAchieveMent \"Beat the Addition boss\"", mBoard);
		Assert.Contains("TxtRank \"1\"", t.Screen("PfUiHighScores(Clone)"));
		Assert.Contains("TxtScore \"" + score + "\"", t.Screen("PfUiHighScores(Clone)"));
		dynamic s = t.Server;
		Assert.Equal(int.Parse(score), (int)s.State.Scores.Entries[0].Score);
		// The game-over part's OK closes it; the scores stay.
		t.Run("click BtnOK", "wait 1");
		Assert.DoesNotContain("TxtGameOver", t.Run("show"));
		Assert.Contains("TxtRank \"1\"", t.Screen("PfUiHighScores(Clone)"));
	}
}
