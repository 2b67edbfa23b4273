// Stand-in for the scene and prefab data of the title-screen extras: the options panel and
// the news screen (the title's BtnNews) in the Title scene, the news description dialog (Resources), and the more-games
// bundle's screens (RS_DATA/MoreGames.unity3d; its icons and banners are blank images). No art.
using UnityEngine;

public static partial class Scenes
{
	static partial void RegisterExtras()
	{
		EngineHost.RegisterAsset("RS_DATA/MoreGames.unity3d/PfUiMoreGamesScrollPage", () => MoreGamesScreen("PfUiMoreGamesScrollPage"));
		EngineHost.RegisterAsset("RS_DATA/MoreGames.unity3d/PfUiMoreGamesScrollPagePortrait", () => MoreGamesScreen("PfUiMoreGamesScrollPagePortrait"));
		EngineHost.RegisterAsset("PfUiNotificationDescription", NewsDescription);
	}

	// Both are opened by `enabled = true` (options: UiParents' BtnSettings; news: the title's BtnNews).
	static partial void TitleExtras(ObjRefManager refs, UiTitle title)
	{
		title._ItemInfo = With(title._ItemInfo, Button("BtnNews", "News"));
		UiCycleOptions options = Ui<UiCycleOptions>("UiCycleOptions", true,
			OptionToggle("BtnSFX", "Sound effects"),
			OptionToggle("BtnMusic", "Music"),
			Item("TxtCredits", true, false, Text("TxtCreditsAmount", "0")),
			Button("BtnSyncCredits", "Sync coins"),
			Button("BtnRestore", "Restore purchases"),
			Button("BtnTandC", "Privacy policy"),
			Button("BtnClose", "Close"));
		options.enabled = false;
		title._UiCycleOptions = options;
		if (title._UIParents != null)
			title._UIParents._UiCycleOptions = options;

		UiNotificationNews news = Ui<UiNotificationNews>("UiNotificationNews", true,
			Text("AniLoading", "Loading...", false),
			Text("TxtNoMessages", "No news right now.", false),
			Item("BtnNewsTemplate", false, false, Text("TxtMessage", "", true, true), Item("IconMessage")),
			Button("BtnClose", "Close"));
		news.gameObject.AddComponent<UiNotificationScroll>();
		news._NewsSelObj = (GameObject)Resources.Load("PfUiNotificationDescription");
		news.enabled = false;
		title._UiNotificationNews = news;
	}

	static UiItemInfo OptionToggle(string name, string text)
	{
		return new UiItemInfo { _Name = name, _Type = UiItemType.TOGGLEBUTTON, _Text = text, _Interactive = true, _CheckedWhenUp = true };
	}

	static Object NewsDescription()
	{
		return Ui<UiNotificationDescription>("PfUiNotificationDescription", true,
			Text("TxtDescription", ""),
			Button("BtnOK", "OK"),
			Button("BtnClose", "Close")).gameObject;
	}

	// Shown by UiMoreGames after it sets _MessageObject; the scroll list holds one icon per game.
	static Object MoreGamesScreen(string name)
	{
		UiMoreGamesScreen screen = Ui<UiMoreGamesScreen>(name, false,
			Item("BtnMoreGamesBanner", true, true),
			new UiItemInfo { _Name = "MoreGamesIconTemplate", _Type = UiItemType.BUTTON, _Visible = false,
				_Children = new UiItemInfo[] { Text("TxtBtnMoreGamesIconsText", "") } },
			Button("BtnMoreGamesClose", "Close"));
		screen.gameObject.AddComponent<UIMoreGamesScroll>();
		return screen.gameObject;
	}
}
