/*
 * Exercises the social scene by creating players and their links directly on the t.Server object,
 * then logging in through the hub and checking the UI dumps that Screen returns. Players registers
 * the account that logs in plus any others and sets their display names; Token and Id, imported
 * statically from TestHost, give the login token and the user ID for a name, which the server
 * calls take. Buddy links, posts and messages are set up before ToHub logs in, and the asserts
 * then read both the screens and s.State to see what the game sent back. Several tests open panels
 * or tutorial steps by calling game classes through reflection or dynamic.
 */
using System.Linq;
using Xunit;
using static TestHost;

/// <summary>The social scene: buddy list, profile, status posts, message board, notifications, dashboard, quick launch, tutorials (players set up on the server stand-in).</summary>
public class SocialTests
{
	// A test's own setup: Bob (logged in below) and other players; returns the server.
	static dynamic Players(TestHost t, params string[] others)
	{
		dynamic s = t.Server;
		// The first account is the one ToHub logs in; the loop below gives it a display name
		// unlike its user name, which the dashboard test checks.
		s.RegisterParent("app", "ann@example.com", "secret1", "Bob", "en-US", "", "false", "");
		int i = 0;
		// Each other player gets a numbered login so no two registrations collide; all share one
		// password.
		foreach (string name in others)
			s.RegisterParent("app", "p" + (i++) + "@example.com", "secret1", name, "en-US", "", "false", "");
		// Users with a ParentID get a display name: the logged-in account its own, every other its
		// user name.
		foreach (dynamic u in s.State.Accounts.Users)
			if (u.ParentID != null)
				u.DisplayName = u.UserName == "Bob" ? "Captain StarRider" : u.UserName;
		// Writes the changed state back on the server object.
		s.Save();
		return s;
	}

	static dynamic Component(TestHost t, string objectName, string type)
	{
		// GameObject.Find returns null when no active object has the name, and the GetComponent
		// call then fails.
		dynamic go = t.Type("UnityEngine.GameObject").GetMethod("Find").Invoke(null, new object[] { objectName });
		return go.GetComponent(t.Type(type));
	}

	static void ToHub(TestHost t)
	{
		// Play, then t.LogIn with the account Players set up, then 2 seconds for the hub to load.
		t.Run("click BtnPlay");
		t.LogIn();
		t.Run("wait 2");
	}

	[Fact]
	public void BuddyListShowsPagesAcceptsARequestAndOpensAProfile()
	{
		TestHost t = new TestHost();
		dynamic s = Players(t, "Cy", "Di", "Ed", "Fay");
		string bob = Token(s, "Bob");
		// One player of each kind: an incoming request, an approved friend, an outgoing request,
		// and the fourth with no link, who appears under Random.
		s.AddBuddy(Token(s, "Cy"), Id(s, "Bob"));
		s.AddBuddy(bob, Id(s, "Di"));
		s.ApproveBuddy(Token(s, "Di"), Id(s, "Bob"));
		s.AddBuddy(bob, Id(s, "Ed"));
		s.Save();
		ToHub(t);
		t.Run("click BtnSocial", "wait 2");
		Assert.Contains("\"Di\"", t.Screen("OnlineMenu"));
		t.Run("click BtnRandom");
		Assert.Contains("\"Fay\"", t.Screen("RandomMenu"));
		t.Run("click BtnPending");
		Assert.Contains("\"Ed\"", t.Screen("PendingMenu"));
		t.Run("click BtnRequests", "wait 1");
		Assert.Contains("\"Cy\"", t.Screen("RequestMenu"));
		// Accepting the request moves that player into the online list.
		t.Run("click BtnAccept", "wait 2", "click BtnOnline");
		Assert.Contains("\"Cy\"", t.Screen("OnlineMenu"));

		// Buddy entries are clicked by user ID.
		t.Run("click " + Id(s, "Di"), "wait 2");
		// The profile may be a clone or carry its own name, so both dumps are tried.
		Assert.Contains("txtName \"Di\"", t.Screen("PfUiProfile(Clone)") ?? t.Screen("PfUiProfile"));
		Assert.Null(t.Screen("PfUiBuddyList"));
		t.Run("click PfUiProfile/BtnClose", "wait 1");
		Assert.NotNull(t.Screen("PfUiBuddyList"));
		// Closing the buddy list loads the SpaceCycle level, seen in Run's output.
		Assert.Contains("loading level SpaceCycle", t.Run("click PfUiBuddyList/BtnClose", "wait 2"));
	}

	[Fact]
	public void MessageBoardShowsPhrasesAndPostsAndRepliesPickedOnesNotEmptyPosts()
	{
		TestHost t = new TestHost();
		dynamic s = Players(t, "Di");
		string bob = Token(s, "Bob");
		s.AddBuddy(bob, Id(s, "Di"));
		s.ApproveBuddy(Token(s, "Di"), Id(s, "Bob"));
		s.PostNewMessageToList(Token(s, "Di"), "3", "1", "2", "");
		s.Save();
		ToHub(t);
		t.Run("click BtnSocial", "wait 2", "click " + Id(s, "Di"), "wait 2");
		// The friend's status shows as the phrase text.
		Assert.Contains("TxtCurrentStatus \"Math is fun!\"", t.Screen("UiProfileStatus"));
		t.Run("click BtnMessageBoard", "wait 2");
		// A phrase shows as its text; without open chat the board offers the phrases, no free text.
		Assert.Contains("\"Math is fun!\"", t.Screen("ThreadMenu"));
		// Open chat is off, so the board has no free-text box.
		Assert.DoesNotContain("EditPost", t.Screen("PfUiMessageBoard"));

		// Nothing picked: nothing is sent.
		t.Run("click BtnPost", "wait 1");
		// Nothing was picked, so the setup post is still the only one.
		Assert.Single(((System.Collections.IEnumerable)s.State.Social.Posts).Cast<object>());
		t.Run("click PostUI/PhrasesBtn", "click PostUI/TxtPhrase", "click BtnPost", "wait 2");
		Assert.Contains("\"Good game!\"", t.Screen("ThreadMenu"));
		// After the phrase post, a message on the board is picked and the second phrase sent as a
		// reply.
		t.Run("click MessageTemplate#2", "click PostUI/PhrasesBtn", "click PostUI/TxtPhrase#2", "click BtnReply", "wait 2");
		Assert.Contains("\"Let's race!\"", t.Screen("ThreadMenu"));
		// The reply is the third post, and its ReplyTo is the first post's MessageID, so the
		// picked message was the setup post.
		Assert.Equal((int)s.State.Social.Posts[0].MessageID, (int)s.State.Social.Posts[2].ReplyTo);

		// Another player's board has no tabs (all / my messages are the own board's).
		Assert.DoesNotContain("AllMessages", t.Screen("TabMenu") ?? "");
	}

	[Fact]
	public void IncomingInviteGiftAndAlertShowTheirPopUps()
	{
		TestHost t = new TestHost();
		dynamic s = Players(t, "Cy", "Di");
		string bob = Id(s, "Bob");
		// An incoming request, a message with no sender holding an alert, and one from a friend
		// carrying an item ID and a gift text.
		s.AddBuddy(Token(s, "Cy"), bob);
		s.SendUserMessage(bob, "", 0, "[SubType]Medal[/SubType][Message]You earned a medal![/Message]");
		s.SendUserMessage(bob, Id(s, "Di"), 3, "[ItemID]1001[/ItemID][Message]A gift from Di[/Message]");
		ToHub(t);
		t.Run("click BtnSocial", "wait 2");
		// All three pop-ups are shown together on opening the buddy list.
		Assert.Contains("\"Cy wants to be your friend.\"", t.Screen("PfUiBuddyInvite(Clone)"));
		Assert.Contains("\"A gift from Di\"", t.Screen("PfUiGiftMessage(Clone)"));
		Assert.Contains("\"You earned a medal!\"", t.Screen("PfUiAchievementAlert(Clone)"));
		// The invite's inventory reload holds the messages until the inventory has come again.
		Component(t, "PfUiBuddyInvite(Clone)", "UiBuddyInvite").ReInitCommonInventory();
		Assert.False((bool)t.Get("CommonInventoryData", "pIsReady"));
		t.Run("wait 1");
		Assert.False((bool)t.Get("WsUserMessage", "pPauseMessages"));
		// Accept the request, delete the gift, dismiss the alert.
		t.Run("click YesBtn", "click DeleteBtn", "click TxtAchievement", "wait 2");
		Assert.Contains("\"Cy\"", t.Screen("OnlineMenu"));
		Assert.Null(t.Screen("PfUiBuddyInvite(Clone)") ?? t.Screen("PfUiGiftMessage(Clone)") ?? t.Screen("PfUiAchievementAlert(Clone)"));
		Assert.True((bool)s.State.Social.Messages[1].Deleted); // the gift (the accepted request is gone)
		// Cy is a friend now; shown messages are read: they don't come again.
		t.Run("click PfUiBuddyList/BtnClose", "wait 2", "click BtnSocial", "wait 2");
		Assert.Contains("\"Cy\"", t.Screen("OnlineMenu"));
		Assert.Null(t.Screen("PfUiAchievementAlert(Clone)"));
	}

	[Fact]
	public void DashboardShowsNewsStatusesFriendsMessagesAndGames()
	{
		TestHost t = new TestHost();
		dynamic s = Players(t, "Cy", "Di");
		// An approved friend, a player with a pending request, a friend's status post and a
		// message addressed to the logged-in player's ID.
		string bob = Token(s, "Bob"), di = Token(s, "Di");
		s.AddBuddy(bob, Id(s, "Di"));
		s.ApproveBuddy(di, Id(s, "Bob"));
		s.AddBuddy(Token(s, "Cy"), Id(s, "Bob"));
		s.PostNewMessageToList(di, "3", "2", "2", "");
		s.PostNewMessageToList(di, "Hi Bob", "0", "1", Id(s, "Bob"));
		ToHub(t);
		// EmptyTypes picks the parameterless ShowDashboard overload, invoked as a static.
		t.Type("UiDashboard").GetMethod("ShowDashboard", System.Type.EmptyTypes).Invoke(null, null);
		t.Run("wait 3");
		Assert.Contains("txtName \"Captain StarRider\"", t.Screen("PfUiDashboard"));
		Assert.Contains("\"Welcome\"", t.Screen("Features"));
		Assert.Contains("\"Math is fun!\"", t.Screen("FriendsStatus"));
		Assert.Contains("\"Hi Bob\"", t.Screen("FriendsMessages"));
		Assert.Contains("\"Di\"", t.Screen("FriendsOnline"));
		// One request: the single pending one set up above.
		Assert.Contains("TxtRequestCount \"1\"", t.Screen("MyFriends"));
		Assert.Contains("\"Space Cycle\"", t.Screen("QuickLaunch"));
		t.Run("click btnExit", "wait 1");
		Assert.Null(t.Screen("PfUiDashboard"));
		// A friend's icon, once the photo is in, opens the friend's profile.
		t.Type("UiDashboard").GetMethod("ShowDashboard", System.Type.EmptyTypes).Invoke(null, null);
		// Three seconds lets the friend's photo load before the icon is clicked.
		t.Run("wait 3", "click FriendsStatus/FriendsIcon", "wait 2");
		Assert.Contains("txtName \"Di\"", t.Screen("PfUiProfile"));
	}

	[Fact]
	public void OtherPlayersNamesShowInFriendRequestsAndStatusReplies()
	{
		TestHost t = new TestHost();
		dynamic s = Players(t, "Cy", "Di");
		string cy = Token(s, "Cy"), di = Token(s, "Di");
		// One player gets avatar data, the other none.
		s.SetAvatarData(cy, "<AvatarData />");
		s.AddBuddy(cy, Id(s, "Bob"));
		s.PostNewMessageToList(di, "3", "1", "2", "");
		// The reply names the first post's MessageID after rtm=; the first poster's profile then
		// lists the replying player's name.
		s.PostNewMessageToList(cy, "2", "1", "2", "rtm=" + s.State.Social.Posts[0].MessageID);
		ToHub(t);
		t.Type("UiDashboard").GetMethod("ShowDashboard", System.Type.EmptyTypes).Invoke(null, null);
		t.Run("wait 3");
		Assert.Contains("RequestsBtn \"Cy\"", t.Screen("FriendsRequests"));
		t.Run("click btnExit", "wait 1", "click BtnSocial", "wait 2");
		// The string overload of ShowProfile takes a user ID.
		t.Type("UiProfile").GetMethod("ShowProfile", new[] { typeof(string) }).Invoke(null, new object[] { Id(s, "Di") });
		t.Run("wait 2");
		Assert.Contains("TxtMessageName \"Cy\"", t.Screen("UiProfileStatus"));
	}

	[Fact]
	public void QuickLaunchListsGamesAndLaunchesOne()
	{
		TestHost t = new TestHost();
		Players(t);
		ToHub(t);
		// Loads the panel through the static Load and gives it a second.
		System.Action open = () => { t.Type("UiQuickLaunch").GetMethod("Load").Invoke(null, null); t.Run("wait 1"); };
		// The panel's bundle can't be had: the avatar and the cursor are given back.
		dynamic assets = t.Get("UnityEngine.EngineHost", "sAssets");
		const string panel = "RS_DATA/PfUiQuickLaunch.unity3d/PfUiQuickLaunch";
		dynamic make = assets[panel];
		assets.Remove(panel);
		open();
		// After the failed load the avatar is IDLE again and the cursor the arrow.
		Assert.Equal("IDLE", t.Get("AvAvatar", "pState").ToString());
		Assert.Equal("Arrow", t.Get("UiCursorManager", "mCursor"));
		assets[panel] = make;
		open();
		// All games, then the new (Math Quiz) and the featured (Space Cycle); no top games come.
		string all = t.Screen("PfUiQuickLaunch(Clone)");
		// Counts exact labels by splitting the dump, e.g. two TxtName "Math Quiz" entries give
		// three pieces, count 2.
		System.Func<string, int> count = n => all.Split("TxtName \"" + n + "\"").Length - 1;
		// Friends once; Math Quiz twice, in the list of all games and as the new one; Space Cycle
		// twice, in the list of all games and as the featured one.
		Assert.Equal(new[] { 1, 2, 2 }, new[] { count("Friends"), count("Math Quiz"), count("Space Cycle") });
		t.Run("click CloseBtn", "wait 1");
		Assert.Null(t.Screen("PfUiQuickLaunch(Clone)"));
		open();
		// A game of another app opens a market URL, seen in Run's output.
		Assert.Contains("OpenURL market://", t.Run("click PfUiQuickLaunch(Clone)/Math Quiz", "wait 1"));
		// The game of this scene: the avatar goes to its start marker.
		open();
		// No level loads; the avatar is placed at the origin.
		Assert.DoesNotContain("loading level", t.Run("click PfUiQuickLaunch(Clone)/Space Cycle", "wait 1"));
		Assert.Equal("(0.0, 0.0, 0.0)", ((dynamic)t.Get("AvAvatar", "pObject")).transform.position.ToString());
		open();
		// Friends loads the CycleSocial level.
		Assert.Contains("loading level CycleSocial", t.Run("click PfUiQuickLaunch(Clone)/Friends", "wait 2"));
	}

	[Fact]
	public void BuddyTutorialFlashesAndHidesStepByStepOnce()
	{
		TestHost t = new TestHost();
		Players(t);
		ToHub(t);
		// Each call opens the buddy list and starts the Buddy tutorial through
		// SocialSceneLoadHandler.
		System.Action buddy = () =>
		{
			t.Run("click BtnSocial", "wait 2");
			object h = t.Get("SocialSceneLoadHandler", "pInstance");
			h.GetType().GetMethod("SetTutorialManager").Invoke(h, new object[] { "Buddy" });
			t.Run("wait 1");
		};
		buddy();
		Assert.Contains("\"Tip 0\"", t.Screen("PfUiMuttPodTutorialDB"));
		// While the tutorial runs, the buddy list has no close button.
		Assert.DoesNotContain("BtnClose", t.Screen("PfUiBuddyList"));
		// Skip and OK leave tip 0 for tip 1.
		t.Run("click Skip", "click PfUiMuttPodTutorialDB/OKBtn", "wait 1");
		Assert.DoesNotContain("Tip 0", t.Screen("PfUiMuttPodTutorialDB"));
		Assert.Contains("\"Tip 1\"", t.Screen("PfUiMuttPodTutorialDB"));
		// Three more OKs end the tutorial and give the close button back.
		t.Run("click PfUiMuttPodTutorialDB/OKBtn", "click PfUiMuttPodTutorialDB/OKBtn", "click PfUiMuttPodTutorialDB/OKBtn", "wait 1");
		Assert.Null(t.Screen("PfUiMuttPodTutorialDB"));
		Assert.Contains("BtnClose", t.Screen("PfUiBuddyList"));
		t.Run("click PfUiBuddyList/BtnClose", "wait 2");
		// The second opening shows no tutorial: it runs once.
		buddy();
		Assert.Null(t.Screen("PfUiMuttPodTutorialDB"));
		// The message-board step waits for the profile (none is open) instead of failing.
		dynamic bff = Component(t, "Tutorials", "BFFInteractiveTutorial");
		// The step starts with no profile open; the test passes if the one-second wait raises
		// nothing.
		bff.StartCoroutine(bff.TutStep_FlashMessageButton());
		t.Run("wait 1");
	}

	[Fact]
	public void AVoiceOverLoadedAfterTheStepMovedOnStaysWithItsOwnStep()
	{
		TestHost t = new TestHost();
		Players(t);
		ToHub(t);
		t.Run("click BtnSocial", "wait 2");
		dynamic h = t.Get("SocialSceneLoadHandler", "pInstance");
		h.SetTutorialManager("Buddy");
		t.Run("wait 1");
		// Voice-over paths are set on the first and last steps only.
		dynamic tut = h._TutManager;
		int last = tut._TutSteps.Length - 1;
		tut._TutSteps[0]._VO_URL = "RS_DATA/PfUiMuttPodTutorialDB.unity3d/VoTip0";
		tut._TutSteps[last]._VO_URL = "RS_DATA/PfUiMuttPodTutorialDB.unity3d/VoTipLast";
		// The help replays the step's voice; the player moves on before it has loaded.
		tut.PlayHelpVO();
		tut.StartNextTutorial();
		t.Run("wait 0.5");
		Assert.NotNull(tut._TutSteps[0]._VO);
		Assert.Null(tut._TutSteps[1]._VO);
		// Steps forward to the last index.
		while (tut.pCurrentTutIndex < last)
			tut.StartNextTutorial();
		t.Run("wait 0.5");
		// The same at the last step: the clip requested there lands on that step after moving on.
		tut.PlayHelpVO();
		tut.StartNextTutorial();
		t.Run("wait 0.5");
		Assert.NotNull(tut._TutSteps[last]._VO);
	}

	[Fact]
	public void OwnProfileListsGiftsAndKeepsAChangedAnswer()
	{
		TestHost t = new TestHost();
		dynamic s = Players(t, "Di");
		string bob = Id(s, "Bob");
		s.SetProfileAnswer(Token(s, "Bob"), "1", "2");
		s.SendUserMessage(bob, Id(s, "Di"), 3, "[ItemID]1001[/ItemID][Message]Wheels from Di[/Message]");
		ToHub(t);
		t.Run("click BtnSocial", "wait 2");
		t.Type("UiProfile").GetMethod("ShowProfile", new[] { typeof(string) }).Invoke(null, new object[] { bob });
		t.Run("wait 2");
		// The gift, group, gender and game answers all show on the own profile.
		Assert.Contains("\"Wheels from Di\"", t.Screen("GiftsMenu"));
		Assert.Contains("\"Math Whizzes\"", t.Screen("UiProfileGroup"));
		Assert.Contains("\"Girl\"", t.Screen("GenderMenu"));
		Assert.Contains("\"Cycle racing: math on wheels\"", t.Screen("UiProfileGame"));
		// Picking a mood answer stores 6 at index 3 of the player's answers on the server.
		t.Run("click MoodMenu/AnswerTemplate", "wait 1");
		Assert.Equal(6, (int)s.State.Social.Answers[bob][3]);
	}

	[Fact]
	public void StatusPostsFromPhrasesOrOpenChatButNotAsGuest()
	{
		TestHost t = new TestHost();
		dynamic s = Players(t);
		string bob = Id(s, "Bob");
		ToHub(t);
		t.Run("click BtnSocial", "wait 2");
		System.Action own = () => { t.Type("UiProfile").GetMethod("ShowProfile", new[] { typeof(string) }).Invoke(null, new object[] { bob }); t.Run("wait 2"); };
		own();
		// Closed chat: only a phrase of the list (sorted) is posted, as its ID.
		t.Run("click PhrasesBtn", "click StatusPost/TxtPhrase", "click StatusPost/PostBtn", "wait 2");
		Assert.Contains("\"Message posted.\"", t.Screen("PfUiGenericDBSmSocial(Clone)"));
		Assert.Equal("2", (string)s.State.Social.Posts[0].Content);
		// Open chat: free text; the own status comes back in the box.
		((dynamic)t.Get("UserInfo", "pInstance")).OpenChatEnabled = true;
		t.Run("click OKBtn");
		own();
		// A reply that comes after the timeout dialog replaces it: one OK leaves no dialog.
		Component(t, "StatusPost", "UiUserStatusPost")._TimeoutDuration = -1f;
		t.Run("type EditMessageOpen Racing at noon", "wait 1", "click StatusPost/PostBtn", "wait 2", "click OKBtn");
		Assert.Null(t.Screen("PfUiGenericDBSmSocial(Clone)"));
		// Free text is stored as typed.
		Assert.Equal("Racing at noon", (string)s.State.Social.Posts[1].Content);
		own();
		// Reopening the own profile shows the status in the open-chat box.
		Assert.Contains("EditMessageOpen \"Racing at noon\"", t.Screen("StatusPost"));
		// A guest gets the become-a-member message and posts nothing.
		((dynamic)t.Get("LoginManager", "pInstance"))._IsPlayAsGuestChecked = true;
		t.Run("type EditMessageOpen Me too", "wait 1", "click StatusPost/PostBtn", "wait 1");
		Assert.Contains("\"Become a member to post messages.\"", t.Screen("PfUiGenericDBSocial(Clone)"));
		Assert.Equal(2, (int)s.State.Social.Posts.Count);
	}
}
