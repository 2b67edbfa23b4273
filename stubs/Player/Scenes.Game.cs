// Stand-in for the game's scene data of the "SpaceCycle" scene (Unity's editor data), its core: the
// game manager (CycleGameManager + CycleIntro) with the fields of the themes, lessons, content and
// hub, the hub UiHBSocial, the lesson cube menu UiCycleLessonMB (its packet, level and difficulty
// menus, UiLessonMBLoading, CycleBackButton, the cube ObInfoCube), and the hidden Title set the code
// reads in this scene too (UiTitle, the accounts screens, ObjRefManager). The race's part (HUD,
// dialogs, track and monster prefabs) is added by SpaceCycleRace in Scenes.Race.cs.
using UnityEngine;

public static partial class Scenes
{
	static partial void RegisterGame()
	{
		EngineHost.RegisterScene("SpaceCycle", SpaceCycle);
		// The lesson menu's art bundle (tfMenuBundle of TbZapperLessons.xml): no art, one blank.
		EngineHost.RegisterAsset("RS_CONTENT/Assets/LessonMenu.unity3d/LessonMenuArt", () => Blank("LessonMenuArt"));
	}

	static void SpaceCycle()
	{
		// The Title set: the game registers through the title's screens (PushToRegister) and the back
		// key reads the title; hidden here, ready from the start (nothing of it is shown) and its
		// component disabled, so the title's per-frame work (ads, prompts) does not run here.
		ObjRefManager refs = Add<ObjRefManager>("ObjRefManager");
		UiExitGameDB exitDB = ExitDB();
		UiConnectionError netError = Ui<UiConnectionError>("UiConnectionError", false,
			Button("BtnOk", "OK"));
		UiTitle title = Ui<UiTitle>("UiTitle", false,
			Item("Splash"),
			Item("Hyperblast Logo", false),
			Button("BtnPlay", "Play", false),
			Button("BtnParent", "Parents (hold)", false),
			Item("BkgMathBlasterPage", false, true),
			Button("BtnExit", "Exit", false));
		title._Ready = true;
		title.enabled = false;
		title._UiExitGameDB = exitDB;
		title._UiNetError = netError;
		refs._UiTitle = title;
		TitleAccounts(refs, title);

		// The hub.
		UiHBSocial hub = Ui<UiHBSocial>("UiHBSocial", false,
			Button("BtnPlay", "Play"),
			Button("BtnInventory", "Inventory"),
			Button("BtnStore", "Store (hold)"),
			Button("BtnHighScores", "High Scores"),
			Button("BtnLeaderBoards", "Leaderboards"),
			Button("BtnSocial", "Friends"),
			Button("BtnAchievementsCheats", "Cheats"),
			Text("TxtNotifications", "0", false),
			Button("BtnBack", "Back"));
		// Where the quick launch puts the avatar (the games' start marker).
		new GameObject("PfStartMarker");

		// The lesson cube menu: rows are copies of PacketTemplate (label txtPacketMenuItem, the medal
		// of a packet whose boss achievement is done, buy button of a locked packet).
		UiCycleLessonMB lessons = Ui<UiCycleLessonMB>("UiCycleLessonMB", false,
			Item("AniLessonIcon", false),
			Item("AniLevelIcon", false),
			Item("AniDifficultyIcon", false),
			new UiItemInfo { _Name = "AniLoading", _Type = UiItemType.ANIM2D, _Visible = false },
			Button("PrevBtn", "Prev", false),
			Button("BackBtn", "Back", false),
			new UiItemInfo { _Name = "PacketTemplate", _Type = UiItemType.TOGGLEBUTTON, _Visible = false, _Children = new UiItemInfo[] {
				Text("txtPacketMenuItem", ""),
				Text("Medal", "Medal", false),
				Button("BtnBuy", "Buy", false) } });
		lessons._LockTexture = Blank("Lock");
		lessons._BuyLessonsByGems = new LocaleString("Unlock this topic with gems?");
		lessons.gameObject.AddComponent<ObStatus>();
		UiLessonMBLoading loading = lessons.gameObject.AddComponent<UiLessonMBLoading>();
		loading._Visible = false;
		loading._ItemInfo = new UiItemInfo[] { Text("TxtLoading", "Loading...") };
		UiCycleLessonMBScrollMenu packets = Menu<UiCycleLessonMBScrollMenu>("PacketMenu", lessons);
		packets._ItemTemplateName = "PacketTemplate";
		packets._LockMsg = new LocaleString("Buy this topic to play it.");
		Menu<UiLessonMBLevelMenu>("LevelMenu", lessons)._ItemTemplateName = "PacketTemplate";
		Menu<UiLessonMBDiffMenu>("DiffMenu", lessons)._ItemTemplateName = "PacketTemplate";
		lessons._TheCube = Add<ObInfoCube>("InfoCube");
		CycleBackButton back = lessons.gameObject.AddComponent<CycleBackButton>();
		back._UiTitle = title;
		back._UiExitGameDB = exitDB;
		back._NetError = netError;

		// The game manager: themes (theme 0 is the one non-members ride; GALAXY hosts the
		// tutorial), lessons and content, the hub's set-up.
		CycleGameManager game = Add<CycleGameManager>("CycleGameManager");
		game.gameObject.AddComponent<CycleIntro>();
		game._TrackPieceData = new CycleThemeData[] {
			Theme(CycleThemes.GALAXY, "Galaxy", 100, 1002),
			Theme(CycleThemes.ICE, "Ice", 101, 1003),
			Theme(CycleThemes.LAVA, "Lava", 102, 1004) };
		game._UnlockAllThemes = new AppStoreItem { _AppStoreID = "buyallthemes", _InventoryID = "buyallthemes" };
		game._Lessons = new AppStoreItem[] {
			new AppStoreItem { _AppStoreID = "AdditionLessons", _InventoryID = "AdditionLessons" },
			new AppStoreItem { _AppStoreID = "MultiplicationLessons", _InventoryID = "MultiplicationLessons" },
			new AppStoreItem { _AppStoreID = "buyalltopics", _InventoryID = "buyalltopics" } };
		// Content speeds; the race's hook adds the monsters and their distances.
		game._ContentSettings = new CycleContentSettings { _CycleSpeed = 10f, _CycleBrakeTime = 1f, _BlankChangeTime = 0.5f };
		game._UseMonsterSettingsXML = true;
		game._MonsterSettingsXML = "RS_CONTENT/CycleMonsterSettings.xml";
		game._LessonDataSettingsXML = "RS_CONTENT/CycleLessonData.xml";
		game._DefaultAwardedItems = new int[] { 1001 };
		game._MaskTexture = Blank("Mask");
		game._LessonMenu = lessons;
		game._UiTitle = title;
		game._UiSocial = hub;
		game._GuestPlayerName = new LocaleString("Guest");
		game._SyncErrMsg = new LocaleString("Your coins could not be sent to your account.");
		game._RegMsgBonusGeneric = new LocaleString("Thanks for registering! Your bonus:");
		game._TxtCredits = new LocaleString("Coins: ");
		game._RegBonusMsgCreditStart = new LocaleString("You got ");
		game._RegBonusMsgCreditEnd = new LocaleString(" coins.");
		game._RegBonusMsgShotStart = new LocaleString("You unlocked ");
		game._RegBonusMsgShotEnd = new LocaleString(".");
		lessons._GameMsgObject = game.gameObject;
		title._GameManager = game;
		title._LessonMenu = lessons;

		SpaceCycleRace(game);
		SpaceCycleChallenges(game, hub);
	}

	static T Menu<T>(string objectName, UiInterface parent) where T : UiMenu
	{
		T menu = Add<T>(objectName);
		menu._Visible = false;
		menu.transform.parent = parent.transform;
		return menu;
	}

	static CycleThemeData Theme(CycleThemes theme, string name, int inventoryID, int weaponID)
	{
		return new CycleThemeData {
			_Theme = theme,
			_TrackPieceURL = "RS_DATA/PfTrack" + name + ".unity3d/PfTrack" + name,
			_InventoryID = inventoryID,
			_AppStoreID = inventoryID.ToString(),
			_WeaponID = weaponID,
			_Title = new LocaleString(name),
			_Description = new LocaleString("The " + name.ToLowerInvariant() + " track."),
			_Icon = Blank("IconTheme" + name) };
	}
}
