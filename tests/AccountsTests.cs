using System;
using System.IO;
using Xunit;

public class AccountsTests
{
	// A test's own setup: a device value as an earlier session would have left it.
	static void Pref(TestHost t, string key, int value)
	{
		// PlayerPrefs.SetInt is static, so the reflected method is invoked with a null target; the
		// value then sits on the device before the scenario starts.
		t.Type("UnityEngine.PlayerPrefs").GetMethod("SetInt").Invoke(null, new object[] { key, value });
	}

	// A scene object's component of the given type.
	static dynamic Component(TestHost t, string objectName, string typeName)
	{
		// The type is looked up by name as well, so the result is a dynamic and later calls on it
		// are late-bound.
		dynamic go = t.Type("UnityEngine.GameObject").GetMethod("Find").Invoke(null, new object[] { objectName });
		return go.GetComponent(t.Type(typeName));
	}

	// Enables a component of the title scene, as a scene of the game would.
	static dynamic Enable(TestHost t, string objectName)
	{
		// This only works for objects whose component type has the same name, such as
		// UiPasswordRecover; the 0.2 s wait gives the newly enabled component time to start before
		// the caller uses it.
		dynamic ui = Component(t, objectName, objectName);
		ui.enabled = true;
		t.Run("wait 0.2");
		return ui;
	}

	// A test's own setup on the server stand-in: a parent (activated or not) with one player, "Bob".
	static dynamic Parent(TestHost t, bool activated)
	{
		dynamic s = t.Server;
		// secret1 is the password that later steps type to succeed; wrong12 and other99 elsewhere
		// are the mismatches.
		s.RegisterParent("app", "ann@example.com", "secret1", "Bob", "en-US", "", "false", "");
		if (activated)
			s.Activate("ann@example.com");
		return s;
	}

	// The player "Bob" has a display name already (the name screen is skipped).
	static void Named(dynamic s)
	{
		foreach (dynamic u in s.State.Accounts.Users)
			if (u.UserName == "Bob")
				u.DisplayName = "Captain StarRider";
		s.Save();
	}

	static string Dialog(TestHost t)
	{
		// This gives null when no generic dialog is open, which the tests read as "no error
		// shown".
		return t.Screen("PfUiGenericDB(Clone)");
	}

	[Fact]
	public void PlayOpensRegistrationFirstLoginAfterwardsAndGoesStraightOnOffline()
	{
		TestHost t = new TestHost();
		// With no LOGGED_IN_BEFORE pref on the device, Play opens the form on its Register tab and
		// the title screen is gone.
		t.Run("click BtnPlay");
		Assert.Contains("Label BtnRegisterTab \"[x] Register\"", t.Screen("UiRegister"));
		Assert.Null(t.Screen("UiTitle"));

		t.Run("click BtnClose");
		Assert.NotNull(t.Screen("UiTitle"));
		// Once the pref says an earlier login happened, Play shows the e-mail login field instead.
		Pref(t, "LOGGED_IN_BEFORE", 1);
		t.Run("click BtnPlay");
		Assert.Contains("TxtEditEmailLogin", t.Screen("UiRegister"));

		t = new TestHost();
		// With the network off, Play skips the account screens and the game level loads at once.
		string log = t.Run("net off", "click BtnPlay");
		Assert.Contains("loading level SpaceCycle", log);
		Assert.Null(t.Screen("UiRegister"));
	}

	[Fact]
	public void ParentAreaOpensAfterAThreeSecondHoldAndSwitchesPlayersAndLogsOut()
	{
		TestHost t = new TestHost();
		dynamic s = Parent(t, true);
		// A second player is registered with a new token for the parent's first user, so the
		// drop-down later has an item for it.
		s.RegisterChild("app", s.NewToken(s.State.Accounts.Users[0].UserID), "Cara", "5", "3", "2015", "Girl");
		// The parent button needs a hold of three seconds: 2 s opens nothing, 3.2 s opens the
		// parent area.
		t.Run("hold BtnParent 2");
		Assert.Null(t.Screen("UiParents"));

		t.Run("hold BtnParent 3.2");
		string parents = t.Screen("UiParents");
		// Before any login the area shows the guest, with Add Player disabled and no Logout
		// button.
		Assert.Contains("TxtGuestName \"Guest\"", parents);
		Assert.Contains("BtnAddPlayer \"Add Player\" (disabled)", parents);
		Assert.DoesNotContain("BtnLogout", parents);
		t.Run("click BtnInfo");
		Assert.Contains("sent to the player's account", Dialog(t));
		t.Run("click OKBtn", "click BtnSettings");
		Assert.NotNull(t.Screen("UiCycleOptions"));
		t.Run("click UiCycleOptions/BtnClose", "click BtnRegister");
		Assert.Contains("[x] Register", t.Screen("UiRegister"));

		t.LogIn();
		// After logging in, both forms are closed to get back to the title; the hold then opens
		// the area for the logged-in parent, whose drop-down lists the second player.
		t.Run("click UiChildLogIn/BtnClose", "click UiRegister/BtnClose", "hold BtnParent 3.2", "click BtnDropDown", "click ChildItem_Cara");
		parents = t.Screen("UiParents");
		Assert.Contains("TxtPlayerName \"Cara\"", parents);
		// Appending a newline makes the match need the line to end right after the label, so it
		// fails if the "(disabled)" suffix follows; later tests use the same trick.
		Assert.Contains("BtnAddPlayer \"Add Player\"\n", parents + "\n");

		t.Run("click BtnLogout");
		Assert.Contains("TxtGuestName \"Guest\"", t.Screen("UiParents"));
		Assert.DoesNotContain("BtnLogout", t.Screen("UiParents"));
		t.Run("click BtnBack");
		Assert.Null(t.Screen("UiParents"));
		Assert.Contains("BtnPlay", t.Screen("UiTitle"));

		// A parent whose login brought no child list.
		t.Run("click BtnPlay");
		t.LogIn();
		t.Run("click UiChildLogIn/BtnClose", "click UiRegister/BtnClose");
		((dynamic)t.Get("LoginManager", "pInstance")).pParentInfo.ChildList = null;
		t.Run("hold BtnParent 3.2");
		Assert.Contains("BtnAddPlayer \"Add Player\"\n", t.Screen("UiParents") + "\n");
	}

	[Fact]
	public void PasswordRecoverySendsTheMailOrSaysNotRegistered()
	{
		TestHost t = new TestHost();
		dynamic s = Parent(t, false);
		Enable(t, "UiPasswordRecover");
		// A text with no @ fails the format check without reaching the service; an unknown but
		// well-formed e-mail gets "not registered", and the seeded e-mail gets the recovery mail.
		t.Run("type TxtEmail nobody", "click UiPasswordRecover/BtnSubmit");
		Assert.Contains("not in a valid format", Dialog(t));
		t.Run("click OKBtn", "type TxtEmail dad@example.com", "click UiPasswordRecover/BtnSubmit", "wait 0.5");
		Assert.Contains("is not registered", Dialog(t));
		t.Run("click OKBtn", "type TxtEmail ann@example.com", "click UiPasswordRecover/BtnSubmit", "wait 0.5");
		Assert.Contains("new password has been emailed", Dialog(t));
		Assert.Equal(2, s.State.Accounts.Outbox.Count);
		t.Run("click OKBtn");
		Assert.Null(t.Screen("UiPasswordRecover"));

		// The service's error answer to a request (the screen disabled meanwhile) says so, and its close lets the user retry.
		t = new TestHost();
		dynamic recover = Enable(t, "UiPasswordRecover");
		recover.SetDisabled(true);
		// An ERROR event is fed straight into the handler while the screen is disabled, as though
		// a request had failed; the enum values are parsed from the game's own types because the
		// test only knows them by name.
		recover.ServiceEventHandler((dynamic)Enum.Parse(t.Type("WsServiceType"), "RECOVER_PASSWORD"), (dynamic)Enum.Parse(t.Type("WsServiceEvent"), "ERROR"), 1f, null, null);
		t.Run("wait 0.2");
		Assert.Contains("is not registered", Dialog(t));
		t.Run("click OKBtn");
		// After OK, the Submit line ends without "(disabled)", so the user can send the request
		// again.
		Assert.Contains("BtnSubmit \"Submit\"\n", t.Screen("UiPasswordRecover") + "\n");
	}

	[Fact]
	public void RegistrationChecksTheFormThenPlaysAndADuplicateEmailLogsInOrIsRefused()
	{
		TestHost t = new TestHost();
		// The e-mail has no @, and Register stays disabled until the terms box is ticked; only
		// then does the format error appear.
		t.Run("click BtnPlay", "type TxtEditParentName mum-at-example.com", "type TxtEditPassword secret1",
			"type TxtEditPlayerFirstName Ann");
		Assert.Contains("BtnRegister \"Register\" (disabled)", t.Screen("UiRegister"));
		t.Run("click BtnTermsAndCondition", "click BtnRegister");
		Assert.Contains("not in a valid format", Dialog(t));
		t.Run("click OKBtn", "type TxtEditParentName mum@example.com", "click BtnRegister");
		Assert.Contains("An email has been sent to your parent", Dialog(t));
		// After the confirmation mail message, the new parent is logged in and the display-name
		// screen opens.
		Assert.Contains("LoginParent status = Success", t.Run("click OKBtn", "wait 2"));
		Assert.NotNull(t.Screen("PfUiUsername(Clone)"));
		string log;

		// For an e-mail that is already registered, a wrong password is refused as "already in
		// use", while the matching one logs that parent in instead.
		foreach (string password in new[] { "other99", "secret1" })
		{
			t = new TestHost();
			Parent(t, false);
			t.Run("click BtnPlay", "type TxtEditParentName ann@example.com", "type TxtEditPassword " + password,
				"type TxtEditPlayerFirstName Ann", "click BtnTermsAndCondition");
			log = t.Run("click BtnRegister", "wait 1");
			if (password == "other99")
				Assert.Contains("already in use", Dialog(t));
			else
				Assert.Contains("LoginParent status = Success", log);
		}

		// The duplicate e-mail's check fails (the server unreachable): the form takes input again.
		t = new TestHost();
		Parent(t, false);
		t.Run("click BtnPlay", "type TxtEditParentName ann@example.com", "type TxtEditPassword secret1",
			"type TxtEditPlayerFirstName Ann", "click BtnTermsAndCondition", "net off");
		dynamic register = ((dynamic)t.Get("ObjRefManager", "pInstance"))._UiRegister;
		register.SetDisabled(true);
		((dynamic)t.Get("LoginManager", "pInstance")).AuthenticateUser("ann@example.com", "secret1", null, register.gameObject);
		t.Run("wait 0.5", "net on");
		Assert.Contains("BtnRegister \"Register\"\n", t.Screen("UiRegister") + "\n");
	}

	[Fact]
	public void ParentLoginShowsErrorsThenRemembersTheParentEncrypted()
	{
		TestHost t = new TestHost();
		Parent(t, true);
		t.Run("click BtnPlay");
		// A wrong password and an unknown e-mail give the same message.
		t.LogIn("ann@example.com", "wrong12");
		Assert.Contains("does not match our records", Dialog(t));
		t.Run("click OKBtn");
		t.LogIn("nobody@example.com", "secret1");
		Assert.Contains("does not match our records", Dialog(t));
		t.Run("click OKBtn");

		// Remember me stores the password under REM_PASSWORD, the e-mail never appears as plain
		// text in the prefs file, and LOGGED_IN_BEFORE is set to 1.
		t.LogIn(remember: true);
		Assert.Contains("ChildItem_Bob", t.Screen("UiChildLogIn"));
		string prefs = File.ReadAllText(Path.Combine(t.Folder, "playerprefs.json"));
		Assert.Contains("REM_PASSWORD", prefs);
		Assert.DoesNotContain("ann@example.com", prefs);
		Assert.Contains("\"LOGGED_IN_BEFORE\":1", prefs);

		// Back at the title, Play shows the remembered e-mail filled in and Remember me ticked.
		t.Run("click UiChildLogIn/BtnClose", "click UiRegister/BtnClose", "click BtnPlay");
		Assert.Contains("TxtEditEmailLogin \"ann@example.com\"", t.Screen("UiRegister"));
		Assert.Contains("[x] Remember me", t.Screen("UiRegister"));
	}

	[Fact]
	public void GuestPlayCountsAndLogsTheDeviceInAsGuest()
	{
		TestHost t = new TestHost();
		// With a count of 3 left from earlier sessions, an online guest login leaves
		// PLAYED_AS_GUEST at 1 and opens the display-name screen.
		Pref(t, "PLAYED_AS_GUEST", 3);
		t.Run("click BtnPlay");
		Assert.Contains("LoginManager.pInstance.pParentInfo  Guest", t.Run("click BtnGuest", "wait 2"));
		Assert.NotNull(t.Screen("PfUiUsername(Clone)"));
		Assert.Contains("\"PLAYED_AS_GUEST\":1", File.ReadAllText(Path.Combine(t.Folder, "playerprefs.json")));

		t = new TestHost();
		// Offline, the guest button goes straight to the game level.
		t.Run("click BtnPlay", "net off");
		Assert.Contains("loading level SpaceCycle", t.Run("click BtnGuest", "wait 1"));
	}

	[Fact]
	public void PendingTermsShowTheAgreementAndAcceptingLogsIn()
	{
		TestHost t = new TestHost();
		dynamic s = Parent(t, true);
		// A terms version is set on the server so that the login must first show the agreement;
		// the child list waits, and OK is disabled until the policy box is ticked.
		s.State.Accounts.TermsVersion = 1;
		s.Save();
		t.Run("click BtnPlay");
		t.LogIn();
		Assert.Null(t.Screen("UiChildLogIn"));
		Assert.Contains("BtnOk \"OK\" (disabled)", t.Screen("PfUiUserAgreement(Clone)"));

		t.Run("click BtnPolicyAgree", "click BtnOk", "wait 1");
		Assert.Null(t.Screen("PfUiUserAgreement(Clone)"));
		Assert.Contains("ChildItem_Bob", t.Screen("UiChildLogIn"));

		// Without the agreement screen (LoginManager's default) the pending terms are an error that the user can close.
		t = new TestHost();
		s = Parent(t, true);
		s.State.Accounts.TermsVersion = 1;
		s.Save();
		((dynamic)t.Get("LoginManager", "pInstance"))._EnableGDPR = false;
		t.Run("click BtnPlay");
		t.LogIn();
		Assert.Contains("An error has occured", Dialog(t));
		t.Run("click OKBtn");
		Assert.Contains("BtnLogin \"Log In\"\n", t.Screen("UiRegister") + "\n");
		Assert.False((bool)((dynamic)t.Get("LoginManager", "pInstance")).pIsParentLoggedIn);
	}

	[Fact]
	public void AddPlayerRechecksThePasswordAndTheNewPlayerIsListed()
	{
		TestHost t = new TestHost();
		dynamic s = Parent(t, true);
		t.Run("click BtnPlay");
		t.LogIn();
		t.Run("click UiChildLogIn/BtnClose", "click UiRegister/BtnClose", "hold BtnParent 3.2", "click BtnAddPlayer");
		// Submitting an empty password shows no dialog at all.
		t.Run("click UiAuthorize/BtnSubmit");
		Assert.Null(Dialog(t));
		t.Run("type TxtAuthorize wrong12", "click UiAuthorize/BtnSubmit", "wait 0.5");
		Assert.Contains("password does not match", Dialog(t));
		t.Run("click OKBtn", "type TxtAuthorize secret1", "click UiAuthorize/BtnSubmit", "wait 0.5");
		Assert.Null(t.Screen("UiAuthorize"));

		// A name with a space is refused; a single word with year, month and day picked is
		// accepted, and the player appears in the parent area's drop-down.
		t.Run("type TxtChildName Cara Lee", "click UiAddChild/BtnAddPlayer");
		Assert.Contains("Player Name Is not Correct", Dialog(t));
		t.Run("click OKBtn", "type TxtChildName Cara", "click BtnYearDrop", "click YearItem_2015", "click BtnMonthDrop",
			"click MonthItem_March", "click BtnDayDrop", "click DayItem_5");
		Assert.Contains("TxtDay \"5\"", t.Screen("UiAddChild"));
		t.Run("click UiAddChild/BtnAddPlayer", "wait 1", "click BtnDropDown");
		Assert.Contains("ChildItem_Cara", t.Screen("UiParents"));

		// The device's guest becomes a player of this parent; the birth date must be complete.
		dynamic login = t.Get("LoginManager", "pInstance");
		// The server gets a guest for the device's pMacAddress; ticking TxtSync makes the new
		// player take over that guest, which the IS_GUEST_ACCOUNT_SYNCED pref records.
		s.LoginGuest("app", login.pMacAddress, "en-US", "");
		t.Run("click BtnDropDown", "click BtnAddPlayer", "type TxtAuthorize secret1", "click UiAuthorize/BtnSubmit", "wait 0.5",
			"type TxtChildName Dan", "click TxtSync", "click BtnYearDrop", "click YearItem_2016", "click UiAddChild/BtnAddPlayer", "wait 0.5");
		// With only the year picked, the date of birth is refused; picking a month as well lets
		// the player be added.
		Assert.Contains("Date of Birth is not valid", Dialog(t));
		t.Run("click OKBtn", "click BtnMonthDrop", "click MonthItem_May", "click UiAddChild/BtnAddPlayer", "wait 1", "click BtnDropDown");
		Assert.Contains("ChildItem_Dan", t.Screen("UiParents"));
		Assert.Contains("\"IS_GUEST_ACCOUNT_SYNCED\":1", File.ReadAllText(Path.Combine(t.Folder, "playerprefs.json")));
	}

	[Fact]
	public void PickedPlayerIsLoggedInWithADefaultAvatarAndPlays()
	{
		TestHost t = new TestHost();
		dynamic s = Parent(t, true);
		Named(s);
		t.Run("click BtnPlay");
		t.LogIn();
		// Until a player is picked, the child list shows no Play button, and picking one while
		// offline gets a no-internet dialog.
		Assert.DoesNotContain("BtnPlay", t.Screen("UiChildLogIn"));
		t.Run("click ChildItem_Bob", "net off", "click UiChildLogIn/BtnPlay");
		Assert.Contains("No internet connection", Dialog(t));

		t.Run("click OKBtn", "net on", "click ChildItem_Bob");
		string log = t.Run("click UiChildLogIn/BtnPlay", "wait 2");
		Assert.Contains("loading level SpaceCycle", log);
		// The display name comes from the server, and the pair data is loaded before the level
		// starts.
		Assert.Equal("Captain StarRider", t.Get("UserInfo", "pDisplayName"));
		Assert.True((bool)t.Get("PairDataPlayerPrefs", "pIsReady"));
		// While the pair data loads again (as a child login starts it) a read gives the device's value.
		((dynamic)t.Get("PairDataPlayerPrefs", "pInstance")).Init();
		Assert.Equal(7, t.Type("PairDataPlayerPrefs").GetMethod("GetInt").Invoke(null, new object[] { "Laps", 7 }));
		// The wait lets the reload and the avatar save finish before the server's stored avatar is
		// checked for an <Id> element.
		t.Run("wait 1");
		foreach (dynamic u in s.State.Accounts.Users)
			if (u.UserName == "Bob")
				Assert.Contains("<Id>", (string)u.Avatar);

		// Coins sent from the parent area's options are gone from the parent area too, and from
		// the saved pair data that the next session reads.
		System.Func<string> savedCoins = () =>
		{
			foreach (dynamic u in s.State.Accounts.Users)
				if (u.UserName == "Bob")
					return u.Pairs["491"][TestHost.Id(s, "Bob") + "Coins"];
			return null;
		};
		// 443 coins are set in the pair data; the options' credit sync adds them to the account
		// (+443 = 443), then the area shows 0 with Sync disabled, and the saved value is "0".
		t.Type("PairDataPlayerPrefs").GetMethod("SetInt").Invoke(null, new object[] { TestHost.Id(s, "Bob") + "Coins", 443 });
		t.Run("click BtnBack", "wait 1", "hold BtnParent 3.5");
		Assert.Contains("TxtCoins \"443\"", t.Screen("UiParents"));
		Assert.Contains("SetGameCurrency +443 = 443", t.Run("click BtnSettings", "click BtnSyncCredits", "wait 1", "click UiCycleOptions/BtnClose"));
		Assert.Contains("TxtCoins \"0\"\n  RepeatButton BtnSync \"Send coins to the account\" (disabled)", t.Screen("UiParents"));
		Assert.Equal("0", savedCoins());

		// So are those sent by the parent area's own Sync.
		t.Type("PairDataPlayerPrefs").GetMethod("SetInt").Invoke(null, new object[] { TestHost.Id(s, "Bob") + "Coins", 20 });
		// Save(null) writes the 20 coins out before the area's own Sync sends them, taking the
		// account from 443 to 463.
		t.Type("PairDataPlayerPrefs").GetMethod("Save").Invoke(null, new object[] { null });
		t.Run("click BtnBack", "wait 1", "hold BtnParent 3.5");
		Assert.Contains("SetGameCurrency +20 = 463", t.Run("click BtnSync", "wait 1"));
		Assert.Equal("0", savedCoins());
		t.Run("click BtnBack", "wait 1", "hold BtnParent 3.5");
		Assert.Contains("TxtCoins \"0\"", t.Screen("UiParents"));
	}

	[Fact]
	public void NewPlayerChoosesADisplayNameBeforePlaying()
	{
		TestHost t = new TestHost();
		dynamic s = Parent(t, false);
		t.Run("click BtnPlay");
		t.LogIn();
		string screen = t.Screen("PfUiUsername(Clone)");
		// There is no close button, so a new player cannot skip choosing a name.
		Assert.DoesNotContain("CloseBtn", screen);
		// Holding the scroll-down button for 6 s moves the list so that the data3 row holds the
		// first name checked next.
		t.Run("click BtnFirstName", "hold FirstScrollDownBtn 6", "click data3");
		Assert.Contains("TxtFirstName \"Captain\"", t.Screen("PfUiUsername(Clone)"));
		// Shown again, the screen lists each name once (the list's last row is its last blank).
		Component(t, "PfUiUsername(Clone)", "UiUsernameMain").SetVisibility(true);
		t.Run("wait 1", "hold FirstScrollUpBtn 20");
		// The last row must be data9, with nothing after it.
		Assert.Contains("data9\n", t.Screen("PfUiUsername(Clone)") + "\n");
		t.Run("click RandomizeBtn");
		// The randomized name is cut from the screen dump between the quotes after TxtUsername,
		// and the server must hold that exact name after CheckBtn.
		string name = t.Run("show").Split("TxtUsername \"")[1].Split('"')[0];
		Assert.Contains("loading level SpaceCycle", t.Run("click CheckBtn", "wait 1"));
		foreach (dynamic u in s.State.Accounts.Users)
			if (u.UserName == "Bob")
				Assert.Equal(name, (string)u.DisplayName);

		t = new TestHost();
		Parent(t, false);
		t.Run("click BtnPlay");
		t.LogIn();
		// With the network off the name is not saved, the level does not load and a dialog says
		// so.
		Assert.DoesNotContain("loading level SpaceCycle", t.Run("net off", "click CheckBtn", "wait 1"));
		Assert.Contains("has not been saved", Dialog(t));
	}

	[Fact]
	public void TokenRecheckLogsInAgainWhenTheTokenWasTaken()
	{
		TestHost t = new TestHost();
		dynamic s = Parent(t, false);
		Named(s);
		t.Run("click BtnPlay");
		t.LogIn();
		dynamic game = t.Get("CycleGameManager", "pInstance");
		// With the token from this login the check answers VALID; after NewToken on the server the
		// device's token is stale, so the check answers INVALID and the child is logged in again.
		game.CheckMultiLogin(null);
		Assert.Contains("status = VALID", t.Run("wait 0.5"));

		dynamic user = t.Get("UserInfo", "pInstance");
		s.NewToken(user.UserID);
		game.CheckMultiLogin(null);
		string log = t.Run("wait 1");
		Assert.Contains("status = INVALID", log);
		Assert.Contains("CHILD LOGIN : successful", log);
	}
}
