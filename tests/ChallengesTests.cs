using System;
using System.Reflection;
using System.Runtime.Loader;
using Xunit;
using Xunit.Abstractions;

/// <summary>Challenges: the inbox, the friend picker after a game, playing a challenge, the profile's list.</summary>
public class ChallengesTests
{
	readonly ITestOutputHelper mOut;
	public ChallengesTests(ITestOutputHelper o) { mOut = o; }

	static dynamic Server(TestHost t)
	{
		AssemblyLoadContext.GetLoadContext(t.Type("Host").Assembly).LoadFromAssemblyName(new AssemblyName("GameServer"));
		return t.Get("GameServer.Server", "pInstance");
	}

	static string UserID(dynamic s, string name)
	{
		foreach (dynamic u in s.State.Accounts.Users)
			if (u.UserName == name)
				return u.UserID;
		return null;
	}

	// Two activated parents, each with one named player: Bob (ann@) and Cara (cy@).
	static dynamic Players(TestHost t)
	{
		dynamic s = Server(t);
		s.RegisterParent("app", "ann@example.com", "secret1", "Bob", "en-US", "", "false", "");
		s.RegisterParent("app", "cy@example.com", "secret1", "Cara", "en-US", "", "false", "");
		s.Activate("ann@example.com");
		s.Activate("cy@example.com");
		foreach (dynamic u in s.State.Accounts.Users)
			u.DisplayName = "Captain " + u.UserName;
		s.Save();
		return s;
	}

	static string LogIn(TestHost t, string email)
	{
		t.Run("click BtnPlay", "click BtnLoginTab", "type TxtEditEmailLogin " + email, "type TxtEditPasswordLogin secret1");
		return t.Run("click BtnLogin", "wait 1", "click ChildItem_" + (email.StartsWith("ann") ? "Bob" : "Cara"), "click UiChildLogIn/BtnPlay", "wait 4");
	}

	[Fact]
	public void Scratch()
	{
		TestHost t = new TestHost();
		t.Type("ProductData").GetMethod("AddTutorial").Invoke(null, new object[] { "BlasterCycle" });
		dynamic s = Players(t);
		string cara = UserID(s, "Cara"), bob = UserID(s, "Bob");
		string tok = s.NewToken(cara);
		mOut.WriteLine((string)s.Call("InitiateChallenge", tok, bob, "1", "101", "1", "268", "50", "7").Text);
		mOut.WriteLine(LogIn(t, "ann@example.com"));
		mOut.WriteLine(t.Run("show"));
		mOut.WriteLine(t.Run("click BtnChallenges", "wait 1", "show"));
		mOut.WriteLine(t.Run("click BtnClose", "wait 1", "show"));
	}
}
