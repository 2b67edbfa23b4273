using System.Linq;
using System.Xml.Linq;
using Xunit;

/// <summary>Rules of the server stand-in that the screens' tests don't reach.</summary>
public class ServerTests
{
	static string Text(dynamic reply)
	{
		Assert.Null((string)reply.Error);
		return (string)reply.Text;
	}

	static int Guests(dynamic s, out string device)
	{
		int count = 0;
		device = null;
		foreach (dynamic u in s.State.Accounts.Users)
		{
			if (u.DeviceID != null)
			{
				device = u.DeviceID;
				count++;
			}
		}
		return count;
	}

	[Fact]
	public void AGuestAccountIsKeptPerDevice()
	{
		TestHost t = new TestHost();
		t.Run("click BtnPlay", "click BtnGuest", "wait 2");
		dynamic s = t.Server;
		string device;
		Assert.Equal(1, Guests(s, out device));

		XElement again = XElement.Parse(Text(s.Call("LoginGuest", "app", device, "en-US", "")));
		Assert.Equal((string)((dynamic)t.Get("UserInfo", "pInstance")).UserID, again.Descendants("UserLoginInfo").Single().Element("UserID").Value);
		Text(s.Call("LoginGuest", "app", "another-device", "en-US", ""));
		Assert.Equal(2, Guests(s, out device));
	}

	[Fact]
	public void ChildRegistrationRulesAndOneTokenPerUser()
	{
		TestHost t = new TestHost();
		dynamic s = t.Server;
		Text(s.Call("RegisterParent", "app", "ann@example.com", "secret1", "Bob", "en-US", "", "false", ""));
		Assert.Contains("DuplicateEmail", Text(s.Call("RegisterParent", "app", "ANN@example.com", "secret2", "Al", "en-US", "", "false", "")));
		string parent = XElement.Parse(Text(s.Call("LoginParent", "ann@example.com", "secret1", "", "en-US", ""))).Element("ApiToken").Value;

		Assert.Equal("UserNameInUse", Text(s.Call("RegisterChild", "app", parent, "bob", "1", "2", "2015", "Boy")));
		Assert.Equal("InvalidChildBirthDate", Text(s.Call("RegisterChild", "app", parent, "Cy", "1", "1", "1", "Girl")));
		Assert.Equal("UserNameInUse", Text(s.Call("ConvertGuest", "app", "no-guest-here", parent, "Cy", "1", "2", "2015", "Girl")));
		Assert.Equal("Success", Text(s.Call("RegisterChild", "app", parent, "Cy", "1", "2", "2015", "Girl")));

		XElement login = XElement.Parse(Text(s.Call("LoginParent", "ann@example.com", "secret1", "", "en-US", "")));
		Assert.Equal(new[] { "Bob", "Cy" }, login.Descendants("UserName").Skip(1).Select(e => e.Value));
		Assert.NotNull((string)s.Call("RegisterChild", "app", parent, "Di", "1", "2", "2015", "Girl").Error);
		string child = login.Descendants("UserID").Last().Value;
		string first = Text(s.Call("LoginChild", login.Element("ApiToken").Value, child, "en-US"));
		Text(s.Call("LoginChild", login.Element("ApiToken").Value, child, "en-US"));
		Assert.Equal("INVALID", Text(s.Call("IsValidApiToken_V2", first)));
	}
}
