// Stand-in for the scene and prefab data of the social screens (issue 8): the "CycleSocial" scene
// (SocialSceneLoadHandler with its tutorial managers and user-message checker) and the bundles and
// Resources prefabs it opens: the buddy list with its pages, the profile with its panels, the
// message board, the social dialogs. No art (pictures are blank images).
using UnityEngine;

public static partial class Scenes
{
	static partial void RegisterSocial()
	{
		EngineHost.RegisterScene("CycleSocial", CycleSocial);
		EngineHost.RegisterAsset("RS_DATA/PfUiBuddyList.unity3d/PfUiBuddyList", BuddyListPrefab);
		EngineHost.RegisterAsset("PfUiBuddyList", BuddyListPrefab);
		EngineHost.RegisterAsset("RS_DATA/PfUiProfile.unity3d/PfUiProfile", ProfilePrefab);
		EngineHost.RegisterAsset("RS_DATA/PfUiMessageBoard.unity3d/PfUiMessageBoard", MessageBoardPrefab);
		foreach (string db in new[] { "PfUiGenericDBSocial", "PfUiGenericDBSmSocial", "PfUiGenericDBLgSocial" })
		{
			string name = db;
			EngineHost.RegisterAsset(name, () => { Object o = GenericDB(); o.name = name; return o; });
		}
	}

	static void CycleSocial()
	{
		SocialSceneLoadHandler handler = Add<SocialSceneLoadHandler>("SocialSceneLoadHandler");
		handler._FriendMuttPodText = new LocaleString("'s Pod");
		handler._UserCheckMsg = Add<WsUserMessage>("WsUserMessage");
		GameObject tutorials = new GameObject("Tutorials");
		handler._TutManager = tutorials.AddComponent<MuttPodInteractiveTutManager>();
		tutorials.AddComponent<PodStoreInteractiveTutorial>();
		tutorials.AddComponent<BuddyInteractiveTutorial>();
		tutorials.AddComponent<MessageBoardInteractiveTutorial>();
		tutorials.AddComponent<ProfileInteractiveTutorial>();
		tutorials.AddComponent<BFFInteractiveTutorial>();
		foreach (MVInteractiveTutManager tut in tutorials.GetComponents<MVInteractiveTutManager>())
			tut.enabled = false;
	}

	static T Child<T>(GameObject parent, string name, params UiItemInfo[] items) where T : UiInterface
	{
		T ui = Ui<T>(name, true, items);
		ui.transform.parent = parent.transform;
		return ui;
	}

	static UiItemInfo Hidden(UiItemInfo info)
	{
		info._Visible = false;
		return info;
	}

	static Object BuddyListPrefab()
	{
		UiBuddyList list = Ui<UiBuddyList>("PfUiBuddyList", true,
			Text("TxtTitle", "Friends"),
			Button("BtnOnline", "Online"),
			Button("BtnOffline", "Offline"),
			Button("BtnRequests", "Requests"),
			Button("BtnPending", "Pending"),
			Button("BtnRandom", "Players"),
			Button("BtnClose", "Close"),
			Item("BuddyTemplate", false, true, Item("BuddyPicture"), Button("BtnAccept", "Accept"), Button("BtnReject", "Reject"), Button("BtnAdd", "Add friend")));
		GameObject go = list.gameObject;
		Child<UiBuddyListMenu>(go, "OnlineMenu");
		Child<UiBuddyListMenu>(go, "OfflineMenu");
		Child<UiBuddyListReqMenu>(go, "RequestMenu");
		Child<UiBuddyListPendingReqMenu>(go, "PendingMenu");
		Child<UiBuddyListRandom>(go, "RandomMenu");
		return go;
	}

	static Object ProfilePrefab()
	{
		UiProfile profile = Ui<UiProfile>("PfUiProfile", true,
			Text("txtName", ""),
			Button("BtnAddBuddy", "Add friend", false),
			Button("BtnBlock", "Block", false),
			Button("BtnMessageBoard", "Message board"),
			Button("BtnClose", "Close"),
			Hidden(Button("AnswerTemplate", "")));
		GameObject go = profile.gameObject;
		string[] menus = { "GenderMenu", "CountryMenu", "MoodMenu" };
		for (int i = 0; i < menus.Length; i++)
		{
			UiProfileMenuBase menu = i == 0 ? Child<UiProfileGenderMenu>(go, menus[i]) : i == 1 ? (UiProfileMenuBase)Child<UiProfileCountryMenu>(go, menus[i]) : Child<UiProfileMoodMenu>(go, menus[i]);
			menu._QuestionID = i + 1;
		}
		UiProfileFav fav = Child<UiProfileFav>(go, "UiProfileFav", Text("TxtFavTitle", "Favourite track"), Hidden(Button("AnswerTemplate", "")));
		Child<UiProfileFavSubMenu>(fav.gameObject, "FavMenu")._QuestionID = 4;
		UiProfileGroup groups = Child<UiProfileGroup>(go, "UiProfileGroup", Text("TxtGroups", "Groups"),
			Hidden(new UiItemInfo { _Name = "MenuTemplate", _Type = UiItemType.BUTTON, _Interactive = true, _Children = new[] { Text("TxtGroup", ""), Item("GroupIcon") } }));
		groups.gameObject.AddComponent<UiProfileGroupMenu>();
		Child<UiProfileGame>(go, "UiProfileGame", Text("TxtGame", "Cycle racing: math on wheels"));
		return go;
	}

	static Object MessageBoardPrefab()
	{
		UiMessageBoard board = Ui<UiMessageBoard>("PfUiMessageBoard", true,
			Text("TxtTitle", "Message board"),
			new UiItemInfo { _Name = "EditPost", _Type = UiItemType.EDITBOX, _Interactive = true, _MaxNumCharacters = 80 },
			Button("BtnPost", "Post"),
			Button("BtnReply", "Reply"),
			Button("BtnClose", "Close"),
			Hidden(Text("MessageTemplate", "", true, true)));
		GameObject go = board.gameObject;
		Child<UiMessageThreadMenu>(go, "ThreadMenu");
		Child<UiMessageBoardTabMenu>(go, "TabMenu",
			new UiItemInfo { _Name = "AllMessages", _Type = UiItemType.TOGGLEBUTTON, _Text = "All messages", _Interactive = true },
			new UiItemInfo { _Name = "Messages", _Type = UiItemType.TOGGLEBUTTON, _Text = "My messages", _Interactive = true });
		return go;
	}
}
