using System.Linq;
using Xunit;

/// <summary>The social scene: buddy list, profile, message board (players set up on the server stand-in).</summary>
public class SocialTests
{
	// A test's own setup: Bob (logged in below) and other players; returns the server.
	static dynamic Players(TestHost t, params string[] others)
	{
		dynamic s = t.Get("GameServer.Server", "pInstance");
		s.RegisterParent("app", "ann@example.com", "secret1", "Bob", "en-US", "", "false", "");
		int i = 0;
		foreach (string name in others)
			s.RegisterParent("app", "p" + (i++) + "@example.com", "secret1", name, "en-US", "", "false", "");
		foreach (dynamic u in s.State.Accounts.Users)
			if (u.ParentID != null)
				u.DisplayName = u.UserName == "Bob" ? "Captain StarRider" : u.UserName;
		s.Save();
		return s;
	}

	static string Id(dynamic s, string name)
	{
		foreach (dynamic u in s.State.Accounts.Users)
			if (u.UserName == name && u.ParentID != null)
				return u.UserID;
		return null;
	}

	static string Token(dynamic s, string name)
	{
		return s.NewToken(Id(s, name));
	}

	static void ToHub(TestHost t)
	{
		t.Run("click BtnPlay", "click BtnLoginTab", "type TxtEditEmailLogin ann@example.com", "type TxtEditPasswordLogin secret1", "click BtnLogin", "wait 3");
	}

	[Fact]
	public void BuddyListShowsPagesAcceptsARequestAndOpensAProfile()
	{
		TestHost t = new TestHost();
		dynamic s = Players(t, "Cy", "Di", "Ed", "Fay");
		string bob = Token(s, "Bob");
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
		t.Run("click BtnAccept", "wait 2", "click BtnOnline");
		Assert.Contains("\"Cy\"", t.Screen("OnlineMenu"));

		t.Run("click " + Id(s, "Di"), "wait 2");
		Assert.Contains("txtName \"Di\"", t.Screen("PfUiProfile(Clone)") ?? t.Screen("PfUiProfile"));
		Assert.Null(t.Screen("PfUiBuddyList"));
		t.Run("click PfUiProfile/BtnClose", "wait 1");
		Assert.NotNull(t.Screen("PfUiBuddyList"));
		Assert.Contains("loading level SpaceCycle", t.Run("click PfUiBuddyList/BtnClose", "wait 2"));
	}

	[Fact]
	public void MessageBoardPostsAndRepliesButNotEmptyPosts()
	{
		TestHost t = new TestHost();
		dynamic s = Players(t, "Di");
		string bob = Token(s, "Bob");
		s.AddBuddy(bob, Id(s, "Di"));
		s.ApproveBuddy(Token(s, "Di"), Id(s, "Bob"));
		s.PostNewMessageToList(Token(s, "Di"), "Race me!", "0", "1", "");
		s.Save();
		ToHub(t);
		t.Run("click BtnSocial", "wait 2", "click " + Id(s, "Di"), "wait 2", "click BtnMessageBoard", "wait 2");
		Assert.Contains("\"Race me!\"", t.Screen("ThreadMenu"));

		// An empty post is not sent.
		t.Run("type EditPost   ", "click BtnPost", "wait 1");
		Assert.Single(((System.Collections.IEnumerable)s.State.Social.Posts).Cast<object>());
		t.Run("type EditPost Hello Di", "click BtnPost", "wait 2");
		Assert.Contains("\"Hello Di\"", t.Screen("ThreadMenu"));
		t.Run("click MessageTemplate#2", "type EditPost You are on", "click BtnReply", "wait 2");
		Assert.Contains("\"You are on\"", t.Screen("ThreadMenu"));
		Assert.Equal((int)s.State.Social.Posts[0].MessageID, (int)s.State.Social.Posts[2].ReplyTo);

		// Another player's board has no tabs (all / my messages are the own board's).
		Assert.DoesNotContain("AllMessages", t.Screen("TabMenu") ?? "");
	}
}
