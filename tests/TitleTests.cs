/*
 * Each test boots a fresh TestHost, which stays on the title screen, and checks the title's
 * buttons, the exit dialog and the promo page through the `show` text.
 */
using Xunit;

public class TitleTests
{
	[Fact]
	public void BootShowsTheTitleButtons()
	{
		TestHost t = new TestHost();
		string title = t.Screen("UiTitle");
		Assert.Contains("BtnPlay", title);
		Assert.Contains("BtnParent", title);
		Assert.Contains("BtnExit", title);
		Assert.DoesNotContain("(disabled)", title);

		// A second registry removes itself; the first stays the one the screens look up.
		dynamic extra = System.Activator.CreateInstance(t.Type("UnityEngine.GameObject"), "ObjRefManager");
		extra.AddComponent(t.Type("ObjRefManager"));
		// Reaching UiRegister shows the screens still find the first registry.
		t.Run("click BtnPlay");
		Assert.NotNull(t.Screen("UiRegister"));
	}

	[Fact]
	public void ExitDialogMasksTheTitleAndClosesOrQuits()
	{
		TestHost t = new TestHost();
		t.Run("click BtnExit");
		Assert.Contains("BtnYes", t.Screen("UiExitGameDB"));
		// While the exit dialog is open, Play is disabled.
		Assert.Contains("BtnPlay \"Play\" (disabled)", t.Screen("UiTitle"));

		t.Run("click BtnNo");
		Assert.Null(t.Screen("UiExitGameDB"));
		Assert.DoesNotContain("(disabled)", t.Screen("UiTitle"));
		// IsDone stays false after No and turns true only after Yes.
		Assert.False(t.IsDone);

		t.Run("click BtnExit", "click BtnYes");
		Assert.True(t.IsDone);
	}

	[Fact]
	public void PromoTitleOpensItsPageAndAClickClosesIt()
	{
		TestHost t = new TestHost();
		// The promo page opens inside UiTitle; clicking the page closes it and brings up
		// UiMoreGames.
		t.Run("click MathBlasterTitle");
		Assert.Contains("BkgMathBlasterPage", t.Screen("UiTitle"));
		Assert.Null(t.Screen("UiMoreGames"));

		t.Run("click BkgMathBlasterPage");
		Assert.DoesNotContain("BkgMathBlasterPage", t.Screen("UiTitle"));
		Assert.NotNull(t.Screen("UiMoreGames"));
	}
}
