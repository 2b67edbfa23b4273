/*
 * Drives the game through TestHost against its in-process server. Players registers two accounts
 * and links them as buddies, Challenge posts challenges from Cara to Bob through the server's call
 * interface, and ToHub logs the client in. Play answers race questions by parsing the screen dump.
 * States reads back each stored challenge's state in list order, and the tests compare that list
 * after every accept, reject, win or loss. Each test builds its own TestHost, so no server state
 * carries over between tests.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;
using static TestHost;

/// <summary>Challenges between two players who are buddies: the inbox, playing one, the server's rules.</summary>
public class ChallengesTests
{
	// A test's own setup on the server: Bob (ann@, logged in by ToHub) and Cara, buddies of each other.
	static dynamic Players(TestHost t)
	{
		dynamic s = t.Server;
		s.RegisterParent("app", "ann@example.com", "secret1", "Bob", "en-US", "", "false", "");
		s.RegisterParent("app", "cy@example.com", "secret1", "Cara", "en-US", "", "false", "");
		// This runs only once, so only the accounts registered so far get the "Captain " prefix
		// that the expected texts include. Dan, registered later in one test, is not renamed.
		foreach (dynamic u in s.State.Accounts.Users)
			u.DisplayName = "Captain " + u.UserName;
		// Cara asks and Bob approves by Cara's id, which makes the two-way buddy link that the
		// challenge calls below need.
		s.AddBuddy(Token(s, "Cara"), Id(s, "Bob"));
		s.ApproveBuddy(Token(s, "Bob"), Id(s, "Cara"));
		return s;
	}

	// Cara challenges Bob to beat the points in game 1, that lesson level, difficulty 1 (Easy).
	static void Challenge(dynamic s, string level, string points)
	{
		// A null Error means the server took the challenge, so a refusal fails the test at this
		// point rather than at a later assertion.
		Assert.Null((string)s.Call("InitiateChallenge", Token(s, "Cara"), Id(s, "Bob"), "1", level, "1", "268", points, "7").Error);
	}

	/// <summary>
	/// Entries follow the server list's order, and the tests match that order to the order of their
	/// Challenge calls.
	/// </summary>
	static List<string> States(dynamic s)
	{
		List<string> states = new List<string>();
		foreach (dynamic c in s.State.Challenges.List)
			states.Add((string)c.State);
		return states;
	}

	/// <summary>
	/// The tutorial is marked done before Play is clicked, and the final wait gives the hub time to
	/// come up before a test clicks its buttons.
	/// </summary>
	static void ToHub(TestHost t)
	{
		t.TutorialDone();
		t.Run("click BtnPlay");
		t.LogIn();
		t.Run("wait 3");
	}

	// Plays the race: the first `right` questions answered right (the arm showing the sum), then rides
	// on to game over; its OK (and the achievement board's) ends the game: the high scores come up.
	static string Play(TestHost t, int right)
	{
		// The loop looks at no more than 80 screens and stops once `right` arms have been tapped.
		// With right = 0 the body never runs, so the race runs out unanswered.
		for (int i = 0; i < 80 && right > 0; i++)
		{
			string screen = t.Run("show");
			// A question such as "3 + 4 =" gives sum "7". When no question is showing, sum is
			// empty, and the arm pattern needs at least one digit, so nothing matches.
			Match q = Regex.Match(screen, "TxtQuestion \"(\\d+) \\+ (\\d+) =\"");
			string sum = q.Success ? (int.Parse(q.Groups[1].Value) + int.Parse(q.Groups[2].Value)).ToString() : "";
			// Picks the first arm whose TextMesh shows the sum, and takes its Target name from the
			// object path as the thing to tap.
			Match arm = Regex.Matches(screen, "TextMesh [^/]+/(Target\\w+)/\\S+ \"(\\d+)\"").FirstOrDefault(m => m.Groups[2].Value == sum);
			if (arm != null)
				right--;
			// When no arm matches, the step only waits. The 2.5 seconds after each step lets the
			// next question come up.
			t.Run(arm != null ? "tap " + arm.Groups[1].Value : "wait 0", "wait 2.5");
		}
		// If the end-game dialog never appears, the null result fails the test here.
		Assert.NotNull(RaceTests.RideUntil(t, "UiEndGameDB"));
		t.Run("click UiEndGameDB/BtnOK", "wait 1");
		// The achievement board shows only when the game earned something, such as the first
		// challenge win, so its OK is clicked only when it is there.
		if (t.Screen("PfUIAchievementBoard(Clone)") != null)
			t.Run("click OkBtn", "wait 2");
		return t.Screen("PfUiHighScores(Clone)");
	}

	[Fact]
	public void AcceptedChallengeIsWonAboveTheTargetWithCoinsAndLostBelowIt()
	{
		TestHost t = new TestHost();
		dynamic s = Players(t);
		Challenge(s, "101", "50");
		Challenge(s, "101", "60");
		ToHub(t);
		// Opens the inbox and accepts its first row, the 50-point challenge, so the 60-point one
		// stays INVITED.
		t.Run("click BtnChallenges", "wait 1", "click BtnYes", "wait 6");
		string end = Play(t, 6);
		Assert.Contains("TxtGameOver \"Amazing! you beat Captain Cara's challenge\"", end);
		Assert.Contains("AchieveMentText \"Win 1 challenges\"", t.Screen("PfUiPopUpAchieveMents(Clone)"));
		Assert.Equal(new[] { "WON", "INVITED" }, States(s));
		// The win's 40 coins on top of the game's payout (a coin per 10 points).
		Assert.Equal(40 + int.Parse(Regex.Match(end, "TxtScore \"(\\d+)\"").Groups[1].Value) / 10, t.Type("PairDataPlayerPrefs").GetMethod("GetInt", new[] { typeof(string), typeof(int) }).Invoke(null, new object[] { Id(s, "Bob") + "Coins", 0 }));

		// Closes the scores and the achievement popup, then accepts the remaining 60-point
		// challenge from the inbox.
		t.Run("click BtnClose", "wait 1", "click OkBtn", "wait 1", "click BtnChallenges", "wait 1", "click BtnYes", "wait 6");
		// With no right answers the score stays under the target, so the challenge is LOST and the
		// Challenge-a-friend button is disabled.
		end = Play(t, 0);
		Assert.Contains("TxtGameOver \"Nice Try! Why dont you try again.\"", end);
		Assert.Contains("BtnChallenge \"Challenge a friend\" (disabled)", end);
		Assert.Equal(new[] { "WON", "LOST" }, States(s));
	}

	[Fact]
	public void AfterAGameThePickedBuddiesGetTheScoreAsAChallengeNotWithoutAPick()
	{
		TestHost t = new TestHost();
		dynamic s = Players(t);
		// Dan becomes Bob's second buddy, and so the second checkbox in the friend picker.
		s.RegisterParent("app", "dan@example.com", "secret1", "Dan", "en-US", "", "false", "");
		s.AddBuddy(Token(s, "Dan"), Id(s, "Bob"));
		s.ApproveBuddy(Token(s, "Bob"), Id(s, "Dan"));
		ToHub(t);
		t.Run("click BtnPlay", "wait 2", "click PacketName0", "wait 1", "click LevelName0", "click DiffMenu/PacketTemplate#1", "wait 5");
		string end = Play(t, 4);
		Assert.Contains("TxtGameOver \"Game over", end);
		t.Run("click BtnChallenge", "wait 2");
		string picker = t.Screen("PfUiSelectFriend(Clone)");
		Assert.Contains("TxtPlayerName \"Captain Cara\"", picker);
		Assert.Contains("BtnOK \"OK\" (disabled)", picker);
		Assert.Contains("AniCheckBox \"[ ] Pick\"", picker);

		// OK with nothing picked sends nothing, so the server list stays empty.
		t.Run("click BtnOK", "wait 1");
		Assert.Empty(s.State.Challenges.List);
		t.Run("click AniCheckBox");
		Assert.Contains("AniCheckBox \"[x] Pick\"", t.Screen("PfUiSelectFriend(Clone)"));
		t.Run("click BtnOK", "wait 1");
		// The sent challenge carries the score shown at game over and level 101, the level picked
		// from the first rows of the menu.
		dynamic sent = s.State.Challenges.List[0];
		Assert.Equal(Id(s, "Cara"), (string)sent.ToUserID);
		Assert.Equal(Regex.Match(end, "TxtScore \"(\\d+)\"").Groups[1].Value, ((int)sent.Points).ToString());
		Assert.Equal(101, (int)sent.GameLevelID);
		Assert.NotNull(t.Screen("PfUiHighScores(Clone)"));

		// A picker that takes one friend reports the pick too.
		t.Run("click BtnChallenge", "wait 2");
		dynamic go = t.Type("UnityEngine.GameObject").GetMethod("Find").Invoke(null, new object[] { "PfUiSelectFriend(Clone)" });
		// Switches the live picker to single selection through its component. The second checkbox
		// is Dan, who should be the only one sent.
		go.GetComponent(t.Type("UiSelectFriend"))._AllowMultipleSelection = false;
		t.Run("click AniCheckBox#2", "click BtnOK", "wait 1");
		Assert.Equal(Id(s, "Dan"), (string)s.State.Challenges.List[1].ToUserID);
	}

	[Fact]
	public void InboxRefusesALockedLessonRejectsAndAcceptStartsTheLessonWithTheTarget()
	{
		TestHost t = new TestHost();
		dynamic s = Players(t);
		Challenge(s, "101", "50");
		// Level 201 is in a lesson Bob has not unlocked, which triggers the refusal below.
		Challenge(s, "201", "80");
		// Bob holds the Addition boss's medal.
		s.Call("SetAchievementTask", Token(s, "Bob"), "1050", "1", "");
		ToHub(t);
		t.Run("click BtnChallenges", "wait 1");
		string inbox = t.Screen("UiCycleChallenges");
		Assert.Contains("\"Captain Cara challenges you to beat 50 points in Sums to 10!\"", inbox);
		Assert.Contains("\"Captain Cara challenges you to beat 80 points in Times 2 to 5!\"", inbox);

		// Multiplication is not bought: the second challenge can't be accepted.
		t.Run("click BtnYes#2");
		Assert.Contains("Please unlock the lesson", t.Screen("PfUiGenericDB(Clone)"));
		// Dismisses the refusal and rejects the second row. Its text leaves the inbox and the
		// server records REJECTED.
		t.Run("click OKBtn", "click BtnNo#2", "wait 0.5");
		Assert.DoesNotContain("Times 2 to 5", t.Screen("UiCycleChallenges"));
		Assert.Equal(new[] { "INVITED", "REJECTED" }, States(s));

		// Accepting the 50-point row starts lesson 1 at play level 0, the Easy difficulty "1" that
		// Challenge sends.
		t.Run("click BtnYes", "wait 6");
		Assert.Equal(new[] { "ACCEPTED", "REJECTED" }, States(s));
		Assert.Contains("ChallengePoints \"50\"", t.Screen("UiCycleHUD"));
		Assert.Equal(1, t.Get("CmLessonData", "pLessonID"));
		Assert.Equal(0, t.Get("CmLessonData", "pGamePlayLevel"));
	}

	[Fact]
	public void ProfileListsChallengersAndItsDialogRejectsAndAccepts()
	{
		TestHost t = new TestHost();
		dynamic s = Players(t);
		Challenge(s, "101", "50");
		Challenge(s, "102", "70");
		Challenge(s, "103", "90");
		ToHub(t);
		// Back leads from the hub to the title, whose Profile button opens the challenger list.
		t.Run("click BtnBack", "wait 2", "click BtnProfile", "wait 3");
		Assert.Contains("TxtChallenge \"Captain Cara challenged you!\"", t.Screen("UiProfileChallenges"));
		Assert.Contains("TxtChallengeTime \"7 days left\"", t.Screen("UiProfileChallenges"));
		Assert.Contains("TxtChallengeCount \"1\"", t.Screen("UiProfileChallenges"));
		// The time left is rounded up to whole units: just over two hours shows two hours.
		dynamic go = t.Type("UnityEngine.GameObject").GetMethod("Find").Invoke(null, new object[] { "UiProfileChallenges" });
		dynamic list = go.GetComponent(t.Type("UiProfileChallenges")).pChallenges, last = list[2];
		// Each expiration is set relative to the game's own server clock, so the checks do not
		// depend on the wall clock.
		System.Action<dynamic, double> expire = (c, seconds) => c.ExpirationDate = ((System.DateTime)t.Get("ServerTime", "pCurrentTime")).AddSeconds(seconds);
		expire(list[0], 7200.9);
		t.Run("wait 0.1");
		Assert.Contains("TxtChallengeTime \"2 hours left\"", t.Screen("UiProfileChallenges"));

		t.Run("click UiProfileChallenges/MenuTemplate", "wait 1");
		// Splitting on YesBtn gives one more piece than there are buttons, so 3 means one Yes
		// button per pending challenge.
		Assert.Equal(3, t.Screen("PfUiChallengesMB(Clone)").Split("YesBtn").Length - 1);
		Assert.Contains("beat 50 points in Math Race!", t.Screen("PfUiChallengesMB(Clone)"));
		// Rejecting the top row moves the 70-point challenge to the top.
		t.Run("click NoBtn", "wait 0.5");
		Assert.Contains("beat 70 points in Math Race!", t.Screen("PfUiChallengesMB(Clone)"));
		// A row stays while its challenge has time left and goes when the time is up.
		expire(last, 60);
		// Forty seconds into a sixty-second window, the 90-point row is still listed.
		t.Run("wait 40");
		Assert.Contains("beat 90 points in Math Race!", t.Screen("PfUiChallengesMB(Clone)"));
		// An expiration one second in the past makes the row drop within a frame, which leaves the
		// 70-point row first for YesBtn.
		expire(last, -1);
		t.Run("wait 0.1");
		Assert.DoesNotContain("beat 90 points", t.Screen("PfUiChallengesMB(Clone)"));
		t.Run("click YesBtn", "wait 6");
		Assert.Equal(new[] { "REJECTED", "ACCEPTED", "INVITED" }, States(s));
		Assert.Contains("ChallengePoints \"70\"", t.Screen("UiCycleHUD"));
	}
}
