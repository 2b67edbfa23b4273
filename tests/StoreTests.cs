using System;
using System.Reflection;
using Xunit;

/// <summary>
/// The store (UiIAP) with billing, the cycle inventory and its prompt, and the select inventories,
/// reached from the hub of a guest who is online (the store needs a logged-in user).
/// </summary>
public class StoreTests
{
	/// <summary>
	/// Covers instance and static, public and non-public members, so Member and Call reach private
	/// fields and static helpers alike.
	/// </summary>
	const BindingFlags All = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

	static TestHost ToHub()
	{
		// Guest logs in online, because the store needs a logged-in user; asserting the hub here
		// separates setup failures from store failures.
		TestHost t = TestHost.Guest();
		Assert.NotNull(t.Screen("UiHBSocial"));
		return t;
	}

	static object Member(object o, string name)
	{
		// A field is tried first, then a property; if neither exists, GetProperty yields null and
		// the call throws a NullReferenceException.
		FieldInfo f = o.GetType().GetField(name, All);
		return f != null ? f.GetValue(o) : o.GetType().GetProperty(name, All).GetValue(o);
	}

	static object Call(TestHost t, string type, string method, params object[] args)
	{
		// Overloads are told apart only by parameter count, so the first method with that count
		// wins; e.g. ("GetInt", "GEMCOUNT", 0) picks the two-argument GetInt. The null target
		// means only static methods can be invoked.
		foreach (MethodInfo m in t.Type(type).GetMethods(All))
			if (m.Name == method && m.GetParameters().Length == args.Length)
				return m.Invoke(null, args);
		throw new ArgumentException(method);
	}

	[Fact]
	public void StoreListsTabsWithPricesRefusesUnpaidAndMissingGemsAndOnlyOpensOnline()
	{
		TestHost t = ToHub();
		// The store opens by holding BtnStore for 3.5, not by a click; offline it shows the
		// connection dialog instead.
		t.Run("net off", "hold BtnStore 3.5", "wait 1");
		Assert.Contains("You are not connected to internet.", t.Screen("PfUiGenericDB(Clone)"));
		Assert.Null(t.Screen("PfUiIAP(Clone)"));
		// OKBtn dismisses the connection dialog before reconnecting, so the second hold is not
		// blocked by it.
		t.Run("click OKBtn", "net on", "hold BtnStore 3.5", "wait 1");

		string gems = t.Screen("PfUiIAP(Clone)");
		// Removing the "Label " prefixes makes the header and cost lines adjacent, which proves
		// the price belongs to that pack.
		Assert.Contains("TxtHeader \"Bag of Gems\"\n  TxtCost \"$ 2.99\"", gems.Replace("Label ", ""));
		foreach (string tab in new[] { "Characters", "Rides", "Themes", "Content" })
			Assert.Contains("BtnTab" + tab, gems);

		// Billing answers unpaid: nothing is credited and Buy can be used again.
		string log = t.Run("click BtnFrame#3", "click BtnBuy", "wait 1");
		Assert.Contains("Purchase Failed: gems_pack_700 Reason: PaymentDeclined", log);
		// The appended newline lets the match end at the line's end, so a trailing "(disabled)"
		// would fail it.
		Assert.Contains("RepeatButton BtnBuy \"Buy\"\n", t.Screen("PfUiIAP(Clone)") + "\n");
		Assert.Contains("TxtGemConter \"0\"", t.Screen("PfUiIAP(Clone)"));

		t.Run("click BtnTabRides");
		// Rides are priced in gems (AniIconGems), not in dollars like the gem packs.
		Assert.Contains("TxtHeader \"Comet Cycle\"\n  Label AniIconGems\n  Label TxtCost \"200\"", t.Screen("PfUiIAP(Clone)"));
		t.Run("click BtnTabContent", "click BtnFrame#2", "click BtnBuy");
		// The guest still has 0 gems here, so the content item is refused with a dialog.
		Assert.Contains("You dont have enough gems to unlock All Topics.", t.Screen("PfUiGenericDB(Clone)"));
		t.Run("click OKBtn", "click BtnClose", "wait 1");
		Assert.Null(t.Screen("PfUiIAP(Clone)"));
		Assert.Contains("BtnInventory", t.Screen("UiHBSocial"));
	}

	[Fact]
	public void APaidGemPurchaseCreditsGemsThatBuyAnItem()
	{
		TestHost t = ToHub();
		// Purchases go through IAPManager, which must report ready before the paid flag matters.
		Assert.True((bool)t.Get("IAPManager", "pIsReady"));
		t.Set("UnityEngine.Purchasing.PurchasingStandIn", "NextPurchasePaid", true);
		string log = t.Run("hold BtnStore 3.5", "wait 1", "click BtnFrame#2", "click BtnBuy", "wait 1");
		Assert.Contains("IAPManager: purchase of gems_pack_350 SUCCESSFUL", log);
		Assert.Contains("TxtGemConter \"350\"", t.Screen("PfUiIAP(Clone)"));
		// GEMCOUNT is stored in the prefs, not only on screen; 0 is the default when the key is
		// missing.
		Assert.Equal(350, Call(t, "PairDataPlayerPrefs", "GetInt", "GEMCOUNT", 0));

		t.Run("click BtnTabRides", "click BtnBuy");
		Assert.Contains("Are you sure you want to unlock Comet Cycle", t.Screen("PfUiGenericDB(Clone)"));
		t.Run("click OKBtn");
		string rides = t.Screen("PfUiIAP(Clone)");
		// 350 gems less the ride's cost of 200 leaves 150.
		Assert.Contains("TxtGemConter \"150\"", rides);
		Assert.Contains("TxtCost \"Purchased\"", rides);
		object inventory = t.Get("CommonInventoryDataOffline", "pInstance");
		Assert.True((bool)inventory.GetType().GetMethod("IsItemPurchased").Invoke(inventory, new object[] { "cycle02" }));
		Assert.Equal(150, Call(t, "PairDataPlayerPrefs", "GetInt", "GEMCOUNT", 0));

		// The purchase was finished with the store: the same pack can be bought again.
		t.Set("UnityEngine.Purchasing.PurchasingStandIn", "NextPurchasePaid", true);
		t.Run("click BtnTabGems", "click BtnFrame#2", "click BtnBuy", "wait 1");
		// 150 left plus another 350 pack gives 500.
		Assert.Contains("TxtGemConter \"500\"", t.Screen("PfUiIAP(Clone)"));
	}

	[Fact]
	public void InventoryChoosesRideCharacterAndOwnedWeaponAndPromptsForLockedOnes()
	{
		TestHost t = ToHub();
		// Rows: BtnWeapon#1-2 rides, #3-4 characters, #5-8 weapons 1001-1004.
		t.Run("click BtnInventory", "wait 1");
		t.Run("click BtnWeapon#2", "wait 1");
		string prompt = t.Screen("PfUiCycleInventoryPromptDB(Clone)");
		Assert.Contains("TxtTheme \"Comet Cycle\"", prompt);
		Assert.Contains("TxtCost \"200\"", prompt);
		// With no gems credited in this test, the prompt shows Comet Cycle's price while its Buy
		// stays disabled.
		Assert.Contains("BtnBuy \"Buy\" (disabled)", prompt);
		// The first theme is owned from the start: its weapon is won from a boss, not bought.
		t.Run("click BtnOK", "click BtnWeapon#6", "wait 1");
		Assert.Contains("TxtMessage \"Beat a boss to unlock the Star Cannon.\"", t.Screen("PfUiCycleInventoryPromptDB(Clone)"));
		t.Run("click BtnOK", "click BtnWeapon#7", "wait 1");
		Assert.Contains("TxtMessage \"Buy the Frost Ray in the store.\"", t.Screen("PfUiCycleInventoryPromptDB(Clone)"));
		t.Run("click BtnOK");

		// Row 3 is the first character, row 1 the first ride and row 5 weapon 1001; Close then
		// returns to the hub.
		string log = t.Run("click BtnWeapon#3", "wait 1", "click BtnWeapon#1", "wait 1", "click BtnWeapon#5", "click BtnClose", "wait 1");
		Assert.Contains("Rider asset loaded is = RS_DATA/PfCycleStarter.unity3d", log);
		Assert.Contains("Char asset loaded is = RS_DATA/PfCharRookie.unity3d", log);
		Assert.Contains("SelectWeapon WeaponID:1001", log);
		// The chosen ride and character are persisted under CYCLE and AVATAR, with null as the
		// fallback.
		Assert.Equal("cycle01", Call(t, "PairDataPlayerPrefs", "GetString", "CYCLE", null));
		Assert.Equal("char01", Call(t, "PairDataPlayerPrefs", "GetString", "AVATAR", null));
		Assert.Null(t.Screen("PfUiCycleInventory(Clone)"));
		Assert.NotNull(t.Screen("UiHBSocial"));
	}

	// Picks rows of one of the inventory's lists within one frame, as quick taps do before a model is in.
	static void Pick(object menu, params int[] rows)
	{
		// Each pick passes the row's BtnWeapon child and its index to ProcessSelected, as a tap
		// would.
		foreach (int row in rows)
			((dynamic)menu).ProcessSelected(((dynamic)Member(menu, "mItems"))[row].FindChildItem("BtnWeapon"), row);
	}

	[Fact]
	public void QuickPicksKeepEachModelAndCloseWaitsForALoadingRider()
	{
		TestHost t = ToHub();
		// Granting cycle02 and char02 directly makes the second rows selectable without a
		// purchase.
		Call(t, "CommonInventoryDataOffline", "AddPurchasedItem", "cycle02");
		Call(t, "CommonInventoryDataOffline", "AddPurchasedItem", "char02");
		dynamic game = t.Get("CycleGameManager", "pInstance");
		t.Run("click BtnInventory", "wait 1");
		dynamic inv = Member(game, "mCycleInv");
		// The Comet row is picked and the inventory is closed at once; the cycle's name after the
		// wait proves the close let that rider finish loading.
		Pick(Member(inv, "mRideScroll"), 1);
		inv.CloseInventory();
		t.Run("wait 1");
		Assert.StartsWith("PfCycleComet", (string)game._CycleController.gameObject.name);
		Assert.Null(t.Screen("PfUiCycleInventory(Clone)"));

		t.Run("click BtnInventory", "wait 1");
		inv = Member(game, "mCycleInv");
		// Both rows of each list are picked in one frame, then the first ride and character are
		// chosen through the UI. The asserts check that no late model from the quick picks
		// replaced them.
		Pick(Member(inv, "mRideScroll"), 0, 1);
		Pick(Member(inv, "mCharScroll"), 0, 1);
		t.Run("wait 1", "click BtnWeapon#1", "wait 1", "click BtnWeapon#3", "wait 1");
		Assert.StartsWith("PfCycleStarter", (string)game._CycleController.gameObject.name);
		Assert.StartsWith("PfCharRookie", (string)game._CycleController._AvatarLo.name);
	}

	[Fact]
	public void UnlockedPopupShowsTheWeaponAndShotTextsAndTakesTheStoreClosing()
	{
		TestHost t = ToHub();
		dynamic game = t.Get("CycleGameManager", "pInstance");
		object cycle = game._CycleController;
		// A shot ID of 1 makes the popup show the double-shot texts next to weapon 1002.
		cycle.GetType().GetField("mWeaponShotID", All).SetValue(cycle, 1);
		game._UiUnlocked.Show(1002, false, false);
		t.Run("wait 1");
		string popup = t.Screen("UiUnlocked");
		Assert.Contains("TxtDescripUnlockedWeapon \"Won from the galaxy boss.\"", popup);
		Assert.Contains("TxtUnlockedFireShots \"Double shot\"\n  Label TxtDescripUnlockedFireShots \"Two shots at a time.\"", popup);
		// The third slot has no theme: it stays hidden when the store closes.
		t.Run("click BtnUnlockable1", "wait 1");
		Assert.NotNull(t.Screen("PfUiIAP(Clone)"));
		t.Run("click PfUiIAP(Clone)/BtnClose", "wait 1");
		Assert.Null(t.Screen("PfUiIAP(Clone)"));
		Assert.DoesNotContain("disabled", t.Screen("UiUnlocked"));
	}

	static object ShowPrefab(TestHost t, string name, string menuType)
	{
		// Loads the prefab, clones it with the one-argument Instantiate, and closes
		// GetComponent<T>() over menuType to return the menu.
		object prefab = Call(t, "RsResourceManager", "LoadAssetFromResources", name);
		MethodInfo instantiate = t.Type("UnityEngine.Object").GetMethod("Instantiate", new[] { t.Type("UnityEngine.Object") });
		object go = instantiate.Invoke(null, new[] { prefab });
		return go.GetType().GetMethod("GetComponent", Type.EmptyTypes).MakeGenericMethod(t.Type(menuType)).Invoke(go, null);
	}

	[Fact]
	public void SelectInventoriesUnlockTheWeaponAndRememberTheTheme()
	{
		TestHost t = ToHub();
		object cycle = Member(t.Get("CycleGameManager", "pInstance"), "_CycleController");
		object weapons = ShowPrefab(t, "PfUiWeaponInventory", "UiWeaponInventoryMenu");
		t.Run("wait 1");
		// Pointing the menu at the hub's cycle makes a weapon pick change that controller.
		weapons.GetType().GetField("_CycleControllerObj").SetValue(weapons, Member(cycle, "gameObject"));
		t.Run("click IconWeapon1004");
		Assert.Equal(1004, Member(cycle, "pActiveWeaponID"));
		object inventory = t.Get("CommonInventoryDataOffline", "pInstance");
		// FindItem(int) locating 1004 shows the pick also added the weapon to the offline
		// inventory.
		Assert.NotNull(inventory.GetType().GetMethod("FindItem", new[] { typeof(int) }).Invoke(inventory, new object[] { 1004 }));

		// A theme chosen before the saved one has loaded is kept once it is in.
		dynamic themes = ShowPrefab(t, "PfUiThemesInventory", "UiThemesInventoryMenu");
		// UnlockTheme runs before the menu has loaded the saved theme; after the wait the server's
		// LAST_THEME must still be 102.
		themes.UnlockTheme(102);
		t.Run("wait 1");
		Assert.Equal("102", SavedTheme(t));
		t.Run("click IconThemeIce", "wait 1");
		Assert.Equal("101", SavedTheme(t));
	}

	static string SavedTheme(TestHost t)
	{
		string saved = null;
		// Only users holding the pair set "12345" count; the last such user's LAST_THEME is
		// returned, or null if there is none.
		foreach (dynamic user in t.Server.State.Accounts.Users)
			if (user.Pairs.ContainsKey("12345"))
				saved = user.Pairs["12345"]["LAST_THEME"];
		return saved;
	}
}
