/*
 * Drives the cycle race end to end through TestHost, whose text commands click, key, tap and wait
 * move the game while Screen returns a named UI's dump as text. ToTutorial and ToRace chain the
 * menu clicks the race tests start from, and ToRace repeats the tutorial's stages, so it has to
 * keep step with TutorialRunsItsStagesAndSkipRecordsIt. Hud and Answer read the HUD dump with
 * regular expressions. RideUntil rides on in 20-second waits until a named UI appears, and
 * ScoresTests uses it too. Private game state is read by reflection through Field or dynamic calls
 * on the CycleGameManager instance.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

public class RaceTests
{
	// Offline to the hub, Play: the first ride is the tutorial.
	static TestHost ToTutorial()
	{
		TestHost t = TestHost.Offline(false);
		t.Run("click BtnPlay", "wait 1");
		return t;
	}

	// Through the tutorial's first stage, skip it, pick Addition / Sums to 10 / Easy: the race starts.
	public static TestHost ToRace()
	{
		TestHost t = ToTutorial();
		// The waits are game time each screen needs: 8 seconds after the first OK reaches the fire
		// stage, and 5 after the difficulty pick lets the race start before any test reads the
		// HUD.
		t.Run("click BtnOK", "wait 8", "click BtnOK", "wait 1", "click BtnSkip", "wait 2",
			"click PacketName0", "wait 1", "click LevelName0", "click DiffMenu/PacketTemplate#1", "wait 5");
		return t;
	}

	static string Hud(TestHost t, string item)
	{
		// Returns the first quoted text after the item's name, e.g. TxtScore "100" gives 100; a
		// missing HUD or item gives an empty string, never null, which the loops below compare
		// against.
		return Regex.Match(t.Screen("UiCycleHUD") ?? "", item + " \"([^\"]*)\"").Groups[1].Value;
	}

	// Taps the arm showing the sum of the question on the HUD (or, when wrong, another arm).
	static void Answer(TestHost t, bool right)
	{
		string screen = t.Run("show");
		// Only addition questions are parsed; on any other form the match fails and int.Parse
		// throws.
		Match q = Regex.Match(screen, "TxtQuestion \"(\\d+) \\+ (\\d+) =\"");
		string sum = (int.Parse(q.Groups[1].Value) + int.Parse(q.Groups[2].Value)).ToString();
		// Arms are found as TextMesh labels under Target parents; with right false, First takes
		// the first arm whose number differs from the sum, e.g. 3 + 4 with arms 7 and 5 taps the
		// 5. First throws if no arm qualifies.
		Match arm = Regex.Matches(screen, "TextMesh [^/]+/(Target\\w+)/\\S+ \"(\\d+)\"").First(m => (m.Groups[2].Value == sum) == right);
		// The 2.5-second wait lets the answer be scored before the HUD is read again.
		t.Run("tap " + arm.Groups[1].Value, "wait 2.5");
	}

	[Fact]
	public void TutorialRunsItsStagesAndSkipRecordsIt()
	{
		TestHost t = ToTutorial();
		Assert.Contains("Steer with the arrow keys", t.Screen("UiTutorialDB"));
		// During the first stage the HUD is shown but marked disabled.
		Assert.Contains("(disabled)", t.Screen("UiCycleHUD"));
		t.Run("click BtnOK", "wait 8");
		Assert.Contains("Press Space to fire", t.Screen("UiTutorialDB"));
		// The fire button the stage names blinks while the stage shows, and stays after.
		bool shown = t.Screen("UiCycleHUD").Contains("BtnShoot");
		t.Run("wait 0.5");
		Assert.NotEqual(shown, t.Screen("UiCycleHUD").Contains("BtnShoot"));
		t.Run("click BtnOK", "wait 1");
		Assert.Null(t.Screen("UiTutorialDB"));
		Assert.Contains("BtnShoot", t.Screen("UiCycleHUD"));
		t.Run("click BtnSkip", "wait 2");
		Assert.Contains("\"Addition\"", t.Screen("PacketMenu"));
		// TutorialComplete is static and takes the game's name; true means the skip was recorded.
		Assert.True((bool)t.Type("ProductData").GetMethod("TutorialComplete").Invoke(null, new object[] { "BlasterCycle" }));
	}

	[Fact]
	public void RaceMovesFiringScoresAndRocksCostHealth()
	{
		TestHost t = ToRace();
		Assert.Contains("BtnScPause", t.Screen("UiCycleHUD"));
		// Firing destroys the first rock ahead and scores (a blast would clear the rocks after it too).
		for (int i = 0; i < 20 && Hud(t, "TxtScore") == "0"; i++)
			t.Run("key Space", "wait 0.5");
		// A nonzero digit followed by zeros, e.g. 100 or 200.
		Assert.Matches("^[1-9]0+$", Hud(t, "TxtScore"));
		// Riding on without firing: the next rock in the lane hits.
		string health = "";
		// Health reads as 100/100 until a hit; the pattern allows only one or two digits before
		// /100, so it matches once health falls below 100.
		for (int i = 0; i < 20 && !Regex.IsMatch(health, "^\\d\\d?/100"); i++)
		{
			health = Hud(t, "TxtHealth");
			t.Run("wait 1");
		}
		Assert.Matches("^\\d\\d?/100", health);
	}

	[Fact]
	public void MonsterAsksTheLessonsQuestionsRightScoresWrongCostsPoints()
	{
		TestHost t = ToRace();
		for (int i = 0; i < 40 && !Hud(t, "TxtQuestion").Contains("="); i++)
			t.Run("wait 1");
		Assert.Matches("\\d+ \\+ \\d+ =", Hud(t, "TxtQuestion"));
		// Paused, the question's timer stands still.
		t.Run("click BtnScPause", "wait 45", "click ContinueBtn");
		Answer(t, true);
		// A right answer gives 100 and the HUD counts 1 of 4; the wrong one below takes 20,
		// leaving 80.
		Assert.Equal("100", Hud(t, "TxtScore"));
		Assert.Contains("\"1/4\"", t.Screen("UiCycleHUD"));
		Answer(t, false);
		Assert.Equal("80", Hud(t, "TxtScore"));
		for (int i = 0; i < 3; i++)
			Answer(t, true);
		// Waits out the remaining question time plus one second so the monster's end dialog comes;
		// the four right answers are counted, the wrong one is not.
		t.Run("wait " + (int.Parse(Hud(t, "TxtTimer")) + 1));
		string end = t.Screen("UiEndMonsterDB");
		Assert.Contains("\"Great!\"", end);
		Assert.Contains("TxtCorrectAns \"4\"", end);
	}

	[Fact]
	public void PauseHelpContinueAndQuitToTheHub()
	{
		TestHost t = ToRace();
		t.Run("click BtnScPause");
		Assert.Contains("ContinueBtn", t.Screen("UiPauseDB"));
		t.Run("click HelpBtn");
		Assert.Contains("Steer with the arrow keys", t.Screen("UiHelp"));
		t.Run("click BtnClose");
		Assert.Null(t.Screen("UiHelp"));
		t.Run("click ContinueBtn");
		Assert.Null(t.Screen("UiPauseDB"));
		// Quit from the pause menu returns to the hub, where Play shows again.
		t.Run("click BtnScPause", "click QuitBtn", "wait 1");
		Assert.Contains("BtnPlay", t.Screen("UiHBSocial"));
	}

	[Fact]
	public void AGameQuitAfterTheNextMonsterLoadedLeavesNoneInTheNext()
	{
		TestHost t = ToRace();
		// The next monster is loaded (shown) some seconds before the game places it.
		t.Run("wait 9");
		Assert.Contains("PfMonsterGalaxy(Clone)(Clone)/TargetL1/", t.Run("show"));
		// Quit, then a new race with only one second's wait, too early for the new game to have
		// loaded a monster; an arm found here would be the quit game's.
		t.Run("click BtnScPause", "click QuitBtn", "wait 1", "click BtnPlay", "wait 1",
			"click PacketName0", "wait 1", "click LevelName0", "click DiffMenu/PacketTemplate#1", "wait 1");
		Assert.DoesNotContain("/TargetL1/", t.Run("show"));
	}

	// Rides on without input (a defeated big boss's UiUnlocked is closed with OK) until `ui` shows.
	public static string RideUntil(TestHost t, string ui)
	{
		// At most 60 rounds of 20 seconds, 1200 seconds of game time; returns null if ui never
		// shows. UiUnlocked is closed in each round unless it is the UI awaited.
		for (int i = 0; i < 60 && t.Screen(ui) == null; i++)
		{
			t.Run("wait 20");
			if (ui != "UiUnlocked" && t.Screen("UiUnlocked") != null)
				t.Run("click UiUnlocked/BtnOK", "wait 1");
		}
		return t.Screen(ui);
	}

	static object Field(TestHost t, string name)
	{
		// GetField returns null for a wrong name, and GetValue then throws.
		object game = t.Get("CycleGameManager", "pInstance");
		return game.GetType().GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(game);
	}

	[Fact]
	public void BackKeyStepsBackThroughTheLessonMenuThenPausesAndResumesTheRace()
	{
		TestHost t = ToTutorial();
		// The same steps as ToRace up to the packet pick, stopping at the level menu.
		t.Run("click BtnOK", "wait 8", "click BtnOK", "wait 1", "click BtnSkip", "wait 2", "click PacketName0", "wait 1");
		Assert.NotNull(t.Screen("LevelMenu"));
		// Escape on the level menu steps back to the packet menu.
		t.Run("key Escape", "wait 1");
		Assert.Null(t.Screen("LevelMenu"));
		Assert.Contains("\"Addition\"", t.Screen("PacketMenu"));
		// In the race Escape opens the pause menu, and the second Escape below resumes.
		t.Run("click PacketName0", "wait 1", "click LevelName0", "click DiffMenu/PacketTemplate#1", "wait 5", "key Escape", "wait 0.5");
		Assert.Contains("ContinueBtn", t.Screen("UiPauseDB"));
		t.Run("key Escape", "wait 0.5");
		Assert.Null(t.Screen("UiPauseDB"));
		Assert.Contains("BtnScPause", t.Screen("UiCycleHUD"));
	}

	[Fact]
	public void BigBossRunsItsActionsUnlocksTheWeaponAndOkRidesOnThroughTheTunnel()
	{
		TestHost t = ToRace();
		// The boss's first math answered; its time running out while the boss comes back for the
		// second math does not skip that math.
		for (int i = 0; i < 200 && !(t.Run("show").Contains("PfBossGalaxy") && Hud(t, "TxtQuestion").Contains("=")); i++)
			t.Run("wait 1");
		// Ten right answers, which the 200 bonus asserted below depends on.
		for (int i = 0; i < 10; i++)
			Answer(t, true);
		// mWaitForMath is true while the boss is away before its second math; waits up to 30
		// seconds.
		for (int i = 0; i < 300 && !(bool)Field(t, "mWaitForMath"); i++)
			t.Run("wait 0.1");
		// The HUD timer is set to 0.1 second and started, so the time runs out during the wait;
		// the boss must still ask its second math afterwards.
		dynamic hud = ((dynamic)t.Get("CycleGameManager", "pInstance")).pCycleHUD;
		hud.SetTimer(0.1f);
		hud.StartTimer();
		// The boss beaten: its reward's bonus points (10 right: 200) are added to the score.
		for (int i = 0; i < 600 && Field(t, "mState").ToString() != "AFTER_BOSS_WAIT"; i++)
			t.Run("wait 0.1");
		int score = hud.GetScore();
		for (int i = 0; i < 100 && Field(t, "mState").ToString() == "AFTER_BOSS_WAIT"; i++)
			t.Run("wait 0.1");
		// Exactly 200 more: no other points come in between.
		Assert.Equal(score + 200, (int)hud.GetScore());
		string unlocked = RideUntil(t, "UiUnlocked");
		Assert.Contains("TxtUnlockedWeapon \"", unlocked);
		object inventory = t.Get("CommonInventoryDataOffline", "pInstance");
		// The unlocked weapon is item 1002 in the offline inventory.
		Assert.NotNull(inventory.GetType().GetMethod("FindItem", new[] { typeof(int) }).Invoke(inventory, new object[] { 1002 }));
		t.Run("click BtnOK", "wait 1");
		object game = t.Get("CycleGameManager", "pInstance");
		// _TrackList is a public field; after OK a transition track, the tunnel, is in it.
		System.Collections.IEnumerable tracks = (System.Collections.IEnumerable)game.GetType().GetField("_TrackList").GetValue(game);
		Assert.Contains(tracks.Cast<object>(), track => track.ToString().StartsWith("PfTrackTransition"));
		Assert.Null(t.Screen("UiUnlocked"));
		Assert.Contains("BtnScPause", t.Screen("UiCycleHUD"));
	}

	[Fact]
	public void HitsAndLostMonstersCostTheLivesThenGameOverShowsScoreAndAccuracy()
	{
		TestHost t = ToRace();
		string end = RideUntil(t, "UiEndGameDB");
		// The pattern allows a negative score, since wrong answers cost points.
		Assert.Matches("TxtScoreNum \"-?\\d+\"", end);
		Assert.Matches("TxtAccuracyPct \"\\d+%\"", end);
		Assert.Contains("TxtLives \"0\"", t.Screen("UiCycleHUD"));
		// mState is an enum; its name is compared.
		Assert.Equal("GAME_OVER", Field(t, "mState").ToString());
	}

	static dynamic New(TestHost t, string type, params object[] args)
	{
		// Creates a game or engine type by name through TestHost.Type and returns it dynamic, so
		// its fields and methods are reached by name.
		return System.Activator.CreateInstance(t.Type(type), args);
	}

	[Fact]
	public void ResetKeepsBothAvatarsOfTheRiderAndWeaponMarkersAimByTheirSideAnywhere()
	{
		TestHost t = TestHost.Offline(true);
		dynamic game = t.Get("CycleGameManager", "pInstance");
		dynamic hi = New(t, "UnityEngine.GameObject", "AvatarHi");
		game._CycleController._AvatarHi = hi;
		game.ResetGame();
		t.Run("wait 0.1");
		// Unity's bool conversion of a destroyed object is false, so both avatars must have
		// survived ResetGame.
		Assert.True((bool)hi);
		Assert.True((bool)game._CycleController._AvatarLo);

		// A weapon's fire markers right and left of a cycle that stands away from the origin.
		dynamic cycle = New(t, "UnityEngine.GameObject", "Cycle");
		// The cycle is moved off the origin so the aim is checked for a cycle away from it.
		cycle.transform.position = New(t, "UnityEngine.Vector3", 0f, 0f, -50f);
		System.Array markers = System.Array.CreateInstance(t.Type("CycleWeaponData"), 2);
		for (int i = 0; i < 2; i++)
		{
			dynamic marker = New(t, "UnityEngine.GameObject", "Marker" + i);
			marker.transform.parent = cycle.transform;
			// Marker 0 sits at (1, -1) and marker 1 at (-1, -1) relative to the cycle; the angle
			// of a one-right, one-down offset is 45 degrees, so the asserts expect +45 and -45.
			marker.transform.localPosition = New(t, "UnityEngine.Vector3", i == 0 ? 1f : -1f, -1f, 0f);
			dynamic data = New(t, "CycleWeaponData");
			data._FireMarkers = marker.transform;
			markers.SetValue(data, i);
		}
		dynamic gun = New(t, "UnityEngine.GameObject", "Gun");
		gun.AddComponent(t.Type("CycleWeapon"))._WeaponData = (dynamic)markers;
		New(t, "CycleShooting").InitializeWeapon(cycle, gun);
		// The last argument rounds both values to one decimal place before comparing.
		Assert.Equal(45f, (float)((dynamic)markers.GetValue(0))._Rotation, 1);
		Assert.Equal(-45f, (float)((dynamic)markers.GetValue(1))._Rotation, 1);
	}

	[Fact]
	public void AnAnswerWithoutAnImageHidesTheArmsImageAndATrackFadeStartsFromTheLastColour()
	{
		TestHost t = TestHost.Offline(true);
		dynamic arm = New(t, "CycleMonsterArm");
		dynamic text = New(t, "UnityEngine.GameObject", "AnswerText");
		text.AddComponent(t.Type("UnityEngine.MeshRenderer"));
		arm._AnswerText = text.AddComponent(t.Type("UnityEngine.TextMesh"));
		arm._AnswerImage = New(t, "UnityEngine.GameObject", "AnswerImage");
		dynamic image = arm._AnswerImage.AddComponent(t.Type("UnityEngine.MeshRenderer"));
		// With a texture, even a 0 by 0 one, the image renderer is enabled; with null it is
		// disabled.
		arm.DisplayAnswer("3", New(t, "UnityEngine.Texture2D", 0, 0), null, true);
		Assert.True((bool)image.enabled);
		arm.DisplayAnswer("4", null, null, false);
		Assert.False((bool)image.enabled);

		// The hub's track (with a second material, the one that takes the colour) faded to green, then to blue.
		dynamic track = ((dynamic)t.Get("CycleGameManager", "pInstance"))._TrackList[0];
		dynamic materials = System.Array.CreateInstance(t.Type("UnityEngine.Material"), 2);
		for (int i = 0; i < 2; i++)
			materials.SetValue(New(t, "UnityEngine.Material", t.Type("UnityEngine.Shader").GetMethod("Find").Invoke(null, new object[] { "Diffuse" })), i);
		track.gameObject.GetComponent(t.Type("UnityEngine.Renderer")).materials = materials;
		// Red set at once, then a fade to green given 3 seconds to finish, then a fade to blue
		// read 0.1 second later: the colour is still nearly green, so the new fade starts from the
		// last colour, not from red.
		track.SetColor(New(t, "UnityEngine.Color", 1f, 0f, 0f, 1f), false);
		track.SetColor(New(t, "UnityEngine.Color", 0f, 1f, 0f, 1f), true);
		t.Run("wait 3");
		track.SetColor(New(t, "UnityEngine.Color", 0f, 0f, 1f, 1f), true);
		t.Run("wait 0.1");
		dynamic colour = track.gameObject.GetComponent(t.Type("UnityEngine.Renderer")).materials[1].color;
		Assert.True((float)colour.r < 0.1f && (float)colour.g > 0.9f);
	}

	[Fact]
	public void AConnectedPlayerWithoutAnAccountCanSignUpFromTheBigBossRewards()
	{
		TestHost t = TestHost.Offline(true);
		t.Run("net on");
		((dynamic)t.Get("CycleGameManager", "pInstance"))._UiBigBossEndDB.Show(1002, true, true);
		t.Run("wait 0.1");
		string rewards = t.Screen("PfUiBigBossEndDB(Clone)");
		// The newline appended to the dump ends the match right after the label, so the button
		// carries exactly that text with no (disabled) mark.
		Assert.Contains("BtnRegister \"Register now and get 100 coins!\"\n", rewards + "\n");
		t.Run("click BtnRegister", "wait 1");
		// The guest button in the register UI is disabled.
		Assert.Contains("BtnGuest \"Play as guest\" (disabled)", t.Screen("UiRegister"));
	}

	[Fact]
	public void AMonsterDueBeforeItsCachedCopyHasLoadedStillComesAndAsks()
	{
		TestHost t = ToRace();
		dynamic game = t.Get("CycleGameManager", "pInstance");
		// A new cache load (as a restart or a theme change starts) and the monster due in the same frame.
		game.CacheMonsterObjects();
		game.GetType().GetMethod("LoadMonsterDynamic").Invoke(game, new[] { System.Enum.Parse(t.Type("CycleMonsterType"), "MINI_BOSS") });
		// Waits up to 40 seconds for that monster's question.
		for (int i = 0; i < 40 && !Hud(t, "TxtQuestion").Contains("="); i++)
			t.Run("wait 1");
		Assert.Matches("\\d+ \\+ \\d+ =", Hud(t, "TxtQuestion"));
	}
}
