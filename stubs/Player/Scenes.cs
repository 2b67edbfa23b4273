// Stand-in for the game's scene files and prefabs (Unity's editor data): the host builds them in
// code. Each scene holds the objects and components the code expects, the inspector fields it reads
// and, for each interface, the items it looks up, in their plainest form. No art: textures are blank.
using System;
using UnityEngine;

public static partial class Scenes
{
	public static void RegisterAll()
	{
		EngineHost.RegisterScene("Boot", Boot);
		EngineHost.RegisterScene("Title", Title);
		EngineHost.RegisterAsset("PfUiGenericDB", GenericDB);
		RegisterAccounts();
		RegisterGame();
		RegisterRace();
		RegisterScores();
		RegisterStore();
		RegisterChallenges();
		RegisterSocial();
		RegisterExtras();
		RegisterConsole();
	}

	// Each area's scenes, prefabs and additions to the boot and title scenes, in Scenes.<Area>.cs.
	static partial void RegisterAccounts();
	static partial void RegisterGame();
	static partial void RegisterRace();
	static partial void RegisterScores();
	static partial void RegisterStore();
	static partial void RegisterChallenges();
	static partial void RegisterSocial();
	static partial void RegisterExtras();
	static partial void RegisterConsole();
	static partial void BootConsole();
	static partial void SpaceCycleRace(CycleGameManager game);
	static partial void SpaceCycleChallenges(CycleGameManager game, UiHBSocial hub);
	static partial void TitleAccounts(ObjRefManager refs, UiTitle title);
	static partial void TitleChallenges(ObjRefManager refs, UiTitle title);
	static partial void TitleExtras(ObjRefManager refs, UiTitle title);

	// ---- building blocks ----------------------------------------------------------------------

	static T Add<T>(string objectName) where T : Component
	{
		return new GameObject(objectName).AddComponent<T>();
	}

	static T Ui<T>(string objectName, bool visible, params UiItemInfo[] items) where T : UiInterface
	{
		T ui = Add<T>(objectName);
		ui._Visible = visible;
		ui._ItemInfo = items;
		return ui;
	}

	static UiItemInfo Button(string name, string text, bool visible = true)
	{
		return new UiItemInfo { _Name = name, _Type = UiItemType.BUTTON, _Text = text, _Visible = visible };
	}

	static UiItemInfo Text(string name, string text, bool visible = true, bool interactive = false)
	{
		return new UiItemInfo { _Name = name, _Type = UiItemType.TEXT, _Text = text, _Visible = visible, _Interactive = interactive };
	}

	static UiItemInfo Item(string name, bool visible = true, bool interactive = false, params UiItemInfo[] children)
	{
		return new UiItemInfo { _Name = name, _Visible = visible, _Interactive = interactive, _Bitmap = Blank(name), _Children = children };
	}

	static Texture2D Blank(string name)
	{
		return new Texture2D(0, 0) { name = name };
	}

	// ---- the boot scene: persistent managers, then GameSettings loads "Title" ------------------

	static void Boot()
	{
		GameSettings settings = Add<GameSettings>("GameSettings");
		settings._MaskTexture = Blank("Mask");
		settings.gameObject.AddComponent<LoTextureSwapper>();

		Ui<UiStartupSplash>("UiStartupSplash", true);

		LoginManager login = Add<LoginManager>("LoginManager");
		login._Strings = new LoginStrings();
		login._EnableGDPR = true;
		Add<AdManager>("AdManager");

		IAPInfo iapInfo = Add<IAPInfo>("IAPInfo");
		iapInfo._ProductIdentifiers = new ProductIdentifier[0];
		iapInfo.gameObject.AddComponent<IAPManager>();
		iapInfo.gameObject.AddComponent<UnityIAP>();

		Add<PairDataPlayerPrefs>("PairDataPlayerPrefs");
		Add<UiConsole>("UiConsole")._ViewSizes = new Vector2[] { new Vector2(400, 100), new Vector2(800, 400) };
		BootConsole();
	}

	// ---- the title scene --------------------------------------------------------------------------

	static void Title()
	{
		ObjRefManager refs = Add<ObjRefManager>("ObjRefManager");

		UiExitGameDB exitDB = ExitDB();

		Ui<UiMoreGames>("UiMoreGames", true,
			new UiItemInfo { _Name = "BtnMoreGames", _Type = UiItemType.BUTTON, _Text = "More Games",
				_Children = new UiItemInfo[] { new UiItemInfo { _Name = "AnimGames", _Type = UiItemType.ANIM2D } } },
			Item("BkgTransition", false));

		UiTitle title = Ui<UiTitle>("UiTitle", true,
			Item("Splash"),
			Item("Hyperblast Logo", false),
			Button("BtnPlay", "Play", false),
			Button("BtnParent", "Parents (hold)", false),
			Button("BtnMonsterMutts", "Pets", false),
			Button("MathBlasterTitle", "About the game"),
			Item("BkgMathBlasterPage", false, true),
			Button("BtnExit", "Exit"));
		title._MathBlasterLink = "http://www.kidsgames.example/en-US/about";
		title._UiExitGameDB = exitDB;
		refs._UiTitle = title;
		TitleAccounts(refs, title);
		TitleChallenges(refs, title);
		TitleExtras(refs, title);
	}

	// The exit dialog of the title (the SpaceCycle scene holds one too, for the back key).
	static UiExitGameDB ExitDB()
	{
		return Ui<UiExitGameDB>("UiExitGameDB", false,
			Button("BtnYes", "Yes"),
			Button("BtnNo", "No"));
	}

	// ---- prefabs (Resources) ------------------------------------------------------------------------

	static UnityEngine.Object GenericDB()
	{
		return Ui<UiGenericDB>("PfUiGenericDB", true,
			Text("TxtTitle", ""),
			Text("TxtDialog", ""),
			Button("YesBtn", "Yes"),
			Button("NoBtn", "No"),
			Text("OKBtn", "OK", true, true),
			Button("CloseBtn", "Close")).gameObject;
	}
}
