/*
 * Exercises the title screen's side features in a TestHost session: promo prompts, ads, options
 * with coin sync, the more-games page, news and the connection retry dialog. Most tests switch the
 * host's network with net off and net on to reach each feature's offline branch. They reach into
 * live objects by reflection to set flags or data that the UI alone can't. One test serves news
 * images from an HttpListener on a free loopback port, so the image fetch runs over real HTTP.
 */
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Xunit;

public class ExtrasTests
{
	// Back on the title after a game, as CycleGameManager.Start leaves the title's flags.
	static void BackFromGame(TestHost t)
	{
		// Clearing the shown flag and the delay lets the title show its next prompt within the
		// 2.5-second wait.
		t.Set("UiTitle", "mMsgShown", false);
		t.Set("UiTitle", "mMsgDelay", 0f);
		t.Run("wait 2.5");
	}

	[Fact]
	public void PromoPromptsTakeTurnsOnTheirFrequencyAndOkDoesTheirAction()
	{
		TestHost t = new TestHost();
		Assert.Null(t.Screen("Hyper Blaster"));
		BackFromGame(t);
		Assert.Contains("Register to save", t.Screen("Hyper Blaster"));
		t.Run("click OKBtn");
		Assert.Contains("TxtEditParentName", t.Screen("UiRegister"));
		t.Run("click BtnClose");
		// After the register screen closes, no title button is left disabled.
		Assert.DoesNotContain("(disabled)", t.Screen("UiTitle"));

		BackFromGame(t);
		Assert.Contains("worksheets for parents", t.Screen("Hyper Blaster"));
		// The second return shows the next prompt in turn, and its OK opens a page.
		Assert.Contains("OpenURL http://www.kidsgames.example/en-US/parents", t.Run("click OKBtn"));

		BackFromGame(t);
		// The third return shows no prompt, and neither does a return while offline.
		Assert.Null(t.Screen("Hyper Blaster"));
		t.Run("net off");
		BackFromGame(t);
		Assert.Null(t.Screen("Hyper Blaster"));
		// A plain notice's OK does no promo's action.
		t.Run("click BtnNews");
		Assert.Contains("You need to be online", t.Screen("Hyper Blaster"));
		Assert.DoesNotContain("OpenURL", t.Run("click OKBtn"));
	}

	[Fact]
	public void AdsArePickedPerEventAndKeepTheirDelay()
	{
		TestHost t = new TestHost();
		t.Run("wait 1");
		t.Set("UiTitle", "mAdShown", false);
		// One second after the flag is reset no ad fires, because the delay still holds.
		Assert.DoesNotContain("AdManager", t.Run("wait 1"));

		t.Run("wait 60");
		// After the delay, the offline Play picks no ad, while the re-enter event from Back does.
		Assert.DoesNotContain("AdManager", t.Run("net off", "click BtnPlay", "wait 3"));
		Assert.Contains("AdManager: RE_ENTER -> FLURRY", t.Run("click BtnBack", "wait 1"));
	}

	[Fact]
	public void OptionsToggleTheSoundsAndSyncSendsTheOfflineCoinsToTheAccount()
	{
		TestHost t = new TestHost();
		// Coins an earlier session earned offline.
		t.Type("UnityEngine.PlayerPrefs").GetMethod("SetInt").Invoke(null, new object[] { "Coins", 30 });
		// Plays as a guest through to the hub and back, which leaves the 30 stored coins in place
		// for the options screen.
		t.Run("click BtnPlay", "click BtnGuest", "wait 2", "click CheckBtn", "wait 2", "click BtnBack", "wait 1");
		// The parent area opens only on a held press, here 3.5 seconds.
		t.Run("hold BtnParent 3.5", "click BtnSettings", "click BtnSFX", "click BtnMusic");
		string options = t.Screen("UiCycleOptions");
		Assert.Contains("[ ] Sound effects", options);
		Assert.Contains("[ ] Music", options);
		Assert.Contains("TxtCreditsAmount \"30\"", options);
		dynamic muted = t.Get("SnChannel", "mMutedPools");
		Assert.True(muted["SFX_Pool"] && muted["Music_Pool"]);
		Assert.Equal("False", t.Type("UnityEngine.PlayerPrefs").GetMethod("GetString", new[] { typeof(string) }).Invoke(null, new object[] { "MusicOn" }));

		// Offline, the sync is refused with a dialog. Online, it sends +30, the stored coins, and
		// the shown amount drops to 0.
		t.Run("net off", "click BtnSyncCredits");
		Assert.NotNull(t.Screen("PfUiGenericDB(Clone)"));
		Assert.Contains("SetGameCurrency +30", t.Run("click OKBtn", "net on", "click BtnSyncCredits", "wait 1"));
		Assert.Contains("TxtCreditsAmount \"0\"", t.Screen("UiCycleOptions"));
		t.Run("click BtnClose");
		Assert.Null(t.Screen("UiCycleOptions"));
	}

	[Fact]
	public void MoreGamesListsTheAndroidGamesAndOpensTheirStorePages()
	{
		TestHost t = new TestHost();
		t.Run("click BtnMoreGames");
		string screen = t.Screen("PfUiMoreGamesScrollPage(Clone)");
		Assert.Contains("Word Rocket", screen);
		Assert.DoesNotContain("Spelling Star", screen);
		Assert.Contains("OpenURL market://details?id=example.wordrocket", t.Run("click MoreGamesIconTemplate#2"));

		// Offline, a tap opens no store page and shows the connection error instead.
		Assert.DoesNotContain("OpenURL", t.Run("net off", "click MoreGamesIconTemplate"));
		Assert.Contains("Connection Error!", t.Screen("PfUiGenericDB(Clone)"));
		t.Run("click OKBtn", "net on", "click BtnMoreGamesClose");
		Assert.Null(t.Screen("PfUiMoreGamesScrollPage(Clone)"));
		Assert.NotNull(t.Screen("UiMoreGames"));
	}

	[Fact]
	public void MoreGamesTakesAGameWithoutIconsAndLoadsTheBundleAgainAfterAFailure()
	{
		TestHost t = new TestHost();
		// Word Rocket has no animated icons; the bundle can't be had, so the waiting click lets go of its gear.
		dynamic data = t.Get("KAMoreGamesData", "pMoreGamesData");
		// The second app loses its icons, and the asset path points at a bundle that does not
		// exist.
		data._Game._AppsArray[1]._AnimIcons = null;
		string bundle = data._MoreGamesAssetsPath;
		data._MoreGamesAssetsPath = "RS_DATA/Missing.unity3d";
		// The title is reloaded after the data change and before the More Games click.
		t.Type("RsResourceManager").GetMethod("LoadLevel").Invoke(null, new object[] { "Title" });
		Assert.Contains("Loading Gear Destroyed", t.Run("wait 0.1", "click BtnMoreGames", "wait 0.2"));
		Assert.Null(t.Screen("PfUiLoadingGear(Clone)"));

		// With the path restored, the next click loads the bundle and lists the game that has no
		// icons.
		data._MoreGamesAssetsPath = bundle;
		t.Run("wait 0.5", "click BtnMoreGames");
		Assert.Contains("Word Rocket", t.Screen("PfUiMoreGamesScrollPage(Clone)"));
	}

	[Fact]
	public void NewsListsTheMessagesAndShowsADescription()
	{
		TestHost t = new TestHost();
		t.Run("click BtnNews", "wait 0.5");
		Assert.Contains("Weekend challenge", t.Screen("UiNotificationNews"));

		t.Run("click TxtMessage#2");
		Assert.Contains("Race a friend this weekend", t.Screen("PfUiNotificationDescription(Clone)"));
		t.Run("click BtnOK", "click TxtMessage", "click PfUiNotificationDescription(Clone)/BtnClose");
		Assert.Null(t.Screen("PfUiNotificationDescription(Clone)"));
		Assert.Null(t.Screen("UiNotificationNews"));

		t.Run("net off", "click BtnNews");
		Assert.Contains("You need to be online to view the news", t.Screen("Hyper Blaster"));
		t.Run("click OKBtn", "net on");
		// Emptying the server's messages produces the empty-news text.
		t.Server.State.MarketingMessages.Clear();
		t.Run("click BtnNews", "wait 0.5");
		Assert.Contains("No news right now.", t.Screen("UiNotificationNews"));
		t.Run("click UiNotificationNews/BtnClose");
		Assert.DoesNotContain("(disabled)", t.Screen("UiTitle"));
	}

	[Fact]
	public void NewsImagesFromTheWebAreFetchedAndAMissingOneIsReported()
	{
		// Binding to port 0 lets the OS pick a free port. That port is released at once so the
		// HttpListener can take it.
		TcpListener free = new TcpListener(IPAddress.Loopback, 0);
		free.Start();
		string site = "http://127.0.0.1:" + ((IPEndPoint)free.LocalEndpoint).Port + "/";
		free.Stop();
		HttpListener http = new HttpListener();
		http.Prefixes.Add(site);
		http.Start();
		// Serves exactly two requests: 200 for /News.png and 404 for anything else, such as the
		// missing image.
		Task.Run(() =>
		{
			for (int i = 0; i < 2; i++)
			{
				HttpListenerContext c = http.GetContext();
				c.Response.StatusCode = c.Request.Url.AbsolutePath == "/News.png" ? 200 : 404;
				c.Response.Close();
			}
		});
		TestHost t = new TestHost();
		t.Server.State.MarketingMessages[0]["ImageUrl"] = site + "News.png";
		t.Server.State.MarketingMessages[1]["ImageUrl"] = site + "Missing.png";
		string log = t.Run("click BtnNews", "wait 0.5");
		dynamic go = t.Type("UnityEngine.GameObject").GetMethod("Find").Invoke(null, new object[] { "UiNotificationNews" });
		object news = go.GetComponent(t.Type("UiNotificationNews"));
		dynamic rows = news.GetType().GetField("mNewsItems", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(news);
		// The fetches run on their own; each comes back in a frame after it is done.
		for (int i = 0; i < 100 && !(log.Contains("Failed to load Marketing Message Image") && rows[0].FindChildItem("IconMessage").GetTexture() != null); i++, Thread.Sleep(20))
			log += t.Run("wait 0.1");
		http.Stop();
		// Two pieces after the split means the failure line appeared exactly once.
		Assert.Equal(2, log.Split("Failed to load Marketing Message Image").Length);
		Assert.Equal(site + "News.png", (string)rows[0].FindChildItem("IconMessage").GetTexture().name);
		Assert.Equal("IconMessage", (string)rows[1].FindChildItem("IconMessage").GetTexture().name); // not the other message's image
	}

	[Fact]
	public void RetryDialogTakesOverTheFrozenGameAndRetryResumesIt()
	{
		TestHost t = new TestHost();
		// Every script is disabled, then the connection error dialog is opened directly by
		// SendMessage.
		t.Type("UtUtilities").GetMethod("DisableAllScripts").Invoke(null, new object[] { true });
		object prefab = t.Type("UnityEngine.Resources").GetMethod("Load", 0, new[] { typeof(string) }).Invoke(null, new object[] { "PfUiGenericDB" });
		dynamic db = t.Type("UnityEngine.Object").GetMethod("Instantiate", new[] { t.Type("UnityEngine.Object") }).Invoke(null, new[] { prefab });
		db.SendMessage("ShowConnectionErrorDB", (object)new object[] { "The connection was lost.", db });
		t.Run("wait 0.2");
		Assert.Contains("OKBtn \"Retry\"", t.Screen("PfUiGenericDB(Clone)"));
		// While the dialog is up, the host no longer finds the title's Play button.
		Assert.StartsWith("unknown item", t.Run("click BtnPlay"));

		// Retry closes the dialog and leaves every title button enabled again.
		t.Run("click OKBtn");
		Assert.Null(t.Screen("PfUiGenericDB(Clone)"));
		Assert.DoesNotContain("(disabled)", t.Screen("UiTitle"));
	}
}
