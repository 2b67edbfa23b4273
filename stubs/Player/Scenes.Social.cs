// Stand-in for the scene and prefab data of the social screens: the "CycleSocial" scene
// (SocialSceneLoadHandler with its tutorial managers and user-message checker) and the bundles and
// Resources prefabs it opens: the buddy list with its pages, the profile with its panels and status
// boxes (with their phrase list), the message board, the social dialogs, the message pop-ups (buddy
// invite, gift, achievement alert), the dashboard, the quick launch list and the step-tutorial
// dialog with the six tutorials' steps. No art (pictures are blank images).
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
		EngineHost.RegisterAsset("PfUiBuddyInvite", () => Ui<UiBuddyInvite>("PfUiBuddyInvite", true, Text("TxtBuddyInvite", ""),
			Button("YesBtn", "Yes"), Button("NoBtn", "No"), Button("CloseBtn", "Close")).gameObject);
		EngineHost.RegisterAsset("PfUiGiftMessage", () => Ui<UiGiftMessage>("PfUiGiftMessage", true, Text("TxtGiftMessage", ""),
			Item("GiftIcon"), Button("CloseBtn", "Close"), Button("DeleteBtn", "Delete")).gameObject);
		EngineHost.RegisterAsset("PfUiAchievementAlert", () => Ui<UiAchievementAlert>("PfUiAchievementAlert", true, Text("TxtAchievement", ""),
			Button("CloseBtn", "Close")).gameObject);
		EngineHost.RegisterAsset("RS_DATA/PfUiQuickLaunch.unity3d/PfUiQuickLaunch", QuickLaunchPrefab);
		EngineHost.RegisterAsset("RS_DATA/PfUiDashboard.unity3d/PfUiDashboard", DashboardPrefab);
		EngineHost.RegisterAsset("RS_DATA/PfUiMuttPodTutorialDB.unity3d/PfUiMuttPodTutorialDB", TutorialDBPrefab);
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
		handler._UserCheckMsg.gameObject.SetActive(false);
		GameObject tutorials = new GameObject("Tutorials");
		handler._TutManager = Tutorial<MuttPodInteractiveTutManager>(tutorials, "MuttPodTut", "PfUiMessageBoard", "BtnPost", "BtnReply");
		Tutorial<PodStoreInteractiveTutorial>(tutorials, "PodStoreTut", "PfUiProfile", "BtnAddBuddy", "BtnMessageBoard");
		Tutorial<BuddyInteractiveTutorial>(tutorials, "BuddyTut", "PfUiBuddyList", "BtnOnline", "BtnRequests", "BtnPending", "BtnRandom", "BtnClose");
		Tutorial<MessageBoardInteractiveTutorial>(tutorials, "MessageBoardTut", "PfUiMessageBoard", "EditPost", "BtnPost", "BtnReply");
		Tutorial<ProfileInteractiveTutorial>(tutorials, "ProfileTut", "PfUiProfile", "BtnMessageBoard", "BtnAddBuddy", "BtnBlock");
		Tutorial<BFFInteractiveTutorial>(tutorials, "BFFTut", "PfUiBuddyList", "BtnOnline", "BtnRandom");
	}

	/// <summary>
	/// A step tutorial over one screen: step i shows the dialog's text "Tip i" and flashes the
	/// screen's item i (the earlier one stops flashing); the last item is hidden until the end.
	/// Progress is kept in the pair data of the social tutorials under the key.
	/// </summary>
	static T Tutorial<T>(GameObject host, string key, string screen, params string[] items) where T : MVInteractiveTutManager
	{
		T tut = host.AddComponent<T>();
		tut._PairID = 2014;
		tut._TutIndexKeyName = key;
		tut._OnlineTutIndexKeyName = key + "Online";
		tut._TutorialDB = "PfUiMuttPodTutorialDB";
		tut._TutSteps = new MVInteractiveTutStep[items.Length];
		for (int i = 0; i < items.Length; i++)
		{
			MVInteractiveTutItem[] actions = i == 0
				? new[] { TutItem(items[0], MVInteractiveTutActions.FLASH), TutItem(items[items.Length - 1], MVInteractiveTutActions.INVISIBLE) }
				: new[] { TutItem(items[i - 1], MVInteractiveTutActions.SHOW), TutItem(items[i], MVInteractiveTutActions.FLASH) };
			tut._TutSteps[i] = new MVInteractiveTutStep
			{
				_WaitForUserEvent = true,
				_SaveProgress = true,
				_Interfaces = new[]
				{
					new MVInteractiveTutInterface { _Interface = "PfUiMuttPodTutorialDB", _Items = new[] { TutItem("TxtTip" + (i - 1), MVInteractiveTutActions.INVISIBLE), TutItem("TxtTip" + i, MVInteractiveTutActions.VISIBLE), TutItem("OKBtn", MVInteractiveTutActions.VISIBLE) } },
					new MVInteractiveTutInterface { _Interface = screen, _Items = actions }
				}
			};
		}
		return tut;
	}

	static MVInteractiveTutItem TutItem(string button, MVInteractiveTutActions action)
	{
		return new MVInteractiveTutItem { _Button = button, _Action = action };
	}

	static Object TutorialDBPrefab()
	{
		UiItemInfo[] items = new UiItemInfo[8];
		for (int i = 0; i < 6; i++)
			items[i] = Text("TxtTip" + i, "Tip " + i, false);
		items[6] = Button("OKBtn", "OK", false);
		items[7] = Button("Skip", "Skip");
		UiMuttPodTutorialDB db = Ui<UiMuttPodTutorialDB>("PfUiMuttPodTutorialDB", true, items);
		db.PosItems = new UiMuttPodTutorialDB.PositionItems[0];
		return db.gameObject;
	}

	static QuickLaunchGameData Game(int id, string name, string scene, string marker, string asset, string app)
	{
		return new QuickLaunchGameData { _GameID = id, _GameName = name, _Image = Blank(name), _FeaturedImage = Blank(name), _SceneName = scene, _StartMarkerName = marker, _AssetName = asset, _AppName = app };
	}

	static Object QuickLaunchPrefab()
	{
		UiItemInfo template = Item("TemplateItem", false, true, Item("Icon"), Text("TxtName", ""));
		UiItemInfo featured = Item("TemplateFeaturedItem", false, true, Item("Icon"), Text("TxtName", ""));
		UiQuickLaunch ql = Ui<UiQuickLaunch>("PfUiQuickLaunch", true, Button("CloseBtn", "Close"), Text("Loading", "Loading..."), template, featured);
		ql._AllGames.Add(Game(1, "Space Cycle", "SpaceCycle", "PfStartMarker", null, null));
		ql._AllGames.Add(Game(2, "Friends", "CycleSocial", "PfStartMarker", null, null));
		ql._AllGames.Add(Game(3, "Math Quiz", null, null, null, "market://details?id=com.example.mathquiz"));
		ql._NewGamesIDs.Add(3);
		ql._FeaturedGamesIDs.Add(1);
		GameObject go = ql.gameObject;
		go.AddComponent<UiQuickLaunchAllGamesMenu>();
		go.AddComponent<UiQuickLaunchNewGamesMenu>();
		go.AddComponent<UiQuickLaunchFeaturedGamesMenu>();
		go.AddComponent<UiQuickLaunchTopGamesMenu>();
		return go;
	}

	static Object DashboardPrefab()
	{
		UiDashboard dash = Ui<UiDashboard>("PfUiDashboard", true, Text("txtName", ""), Item("RankIcon"), Item("MemberIcon"), Item("NonMemberIcon"),
			Item("RankBtn"), Text("TxtRank", ""), Button("btnExit", "Exit"));
		GameObject go = dash.gameObject;
		dash._CameraObj = new GameObject("DashboardCamera");
		dash._CameraObj.transform.parent = go.transform;
		dash._WebServiceErrorText = new LocaleString("The profile can't be loaded now.");
		UiDashboardFeatures features = Child<UiDashboardFeatures>(go, "Features", Item("FeatureTemplate", false, true, Item("FeatureIcon")));
		features.gameObject.AddComponent<UiDashboardFeaturesMenu>();
		UiDashboardFriendsStatus status = Child<UiDashboardFriendsStatus>(go, "FriendsStatus",
			Item("FriendsTemplate", false, false, Item("FriendsIcon"), Text("TxtFriendName", "", true, true), Text("TxtFriendStatus", ""), Text("TxtFriendDate", "")));
		status.gameObject.AddComponent<UiDashboardFriendsStatusMenu>()._GibberishToolTipText = new LocaleString("Only phrases are shown.");
		UiDashboardMyFriends friends = Child<UiDashboardMyFriends>(go, "MyFriends", Button("FriendsBtn", "My friends"), Button("MessagesBtn", "Messages"),
			Button("RequestsBtn", "Requests"), Text("TxtOnlineCount", "0"), Text("TxtMessagesCount", "0"), Text("TxtRequestCount", "0"),
			Item("FriendTemplate", false, true, Item("FriendsIcon"), Item("FriendIcon"), Item("IgnoredIcon", false), Text("TxtFriendMessage", "")));
		Child<UiDashboardMyFriendsMessagesMenu>(friends.gameObject, "FriendsMessages");
		Child<UiDashboardMyFriendsOnlineMenu>(friends.gameObject, "FriendsOnline");
		Child<UiDashboardMyFriendsRequestsMenu>(friends.gameObject, "FriendsRequests");
		UiDashboardQuickLaunch launch = Child<UiDashboardQuickLaunch>(go, "QuickLaunch", Item("QuickLaunchTemplate", false, true, Item("GameIcon"), Text("TxtGameName", "")));
		launch.gameObject.AddComponent<UiDashboardQuickLaunchMenu>();
		ProfileStatus(go);
		return go;
	}

	static T Child<T>(GameObject parent, string name, params UiItemInfo[] items) where T : UiInterface
	{
		T ui = Ui<T>(name, true, items);
		ui.transform.parent = parent.transform;
		return ui;
	}

	static Object BuddyListPrefab()
	{
		UiBuddyList list = Ui<UiBuddyList>("PfUiBuddyList", true,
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
			Button("AnswerTemplate", "", false),
			Text("GiftTemplate", "", false));
		GameObject go = profile.gameObject;
		string[] menus = { "GenderMenu", "CountryMenu", "MoodMenu" };
		for (int i = 0; i < menus.Length; i++)
		{
			UiProfileMenuBase menu = i == 0 ? Child<UiProfileGenderMenu>(go, menus[i]) : i == 1 ? (UiProfileMenuBase)Child<UiProfileCountryMenu>(go, menus[i]) : Child<UiProfileMoodMenu>(go, menus[i]);
			menu._QuestionID = i + 1;
		}
		UiProfileFav fav = Child<UiProfileFav>(go, "UiProfileFav", Button("AnswerTemplate", "", false));
		Child<UiProfileFavSubMenu>(fav.gameObject, "FavMenu")._QuestionID = 4;
		UiProfileGroup groups = Child<UiProfileGroup>(go, "UiProfileGroup",
			new UiItemInfo { _Name = "MenuTemplate", _Type = UiItemType.BUTTON, _Visible = false, _Interactive = true, _Children = new[] { Text("TxtGroup", ""), Item("GroupIcon") } });
		groups.gameObject.AddComponent<UiProfileGroupMenu>();
		Child<UiProfileGame>(go, "UiProfileGame", Text("TxtGame", "Cycle racing: math on wheels"));
		Child<UiProfileGiftsMenu>(go, "GiftsMenu");
		ProfileStatus(go);
		ProfileChallenges(go.transform);
		return go;
	}

	const string PhraseListXml = "<PhraseList><Phrases>"
		+ "<MessagePhrase><ID>1</ID><Text>Let's race!</Text></MessagePhrase>"
		+ "<MessagePhrase><ID>2</ID><Text>Good game!</Text></MessagePhrase>"
		+ "<MessagePhrase><ID>3</ID><Text>Math is fun!</Text></MessagePhrase>"
		+ "</Phrases></PhraseList>";

	/// <summary>
	/// The status panel (its drop-down with the status and replies) and, beside it, the boxes to
	/// post a status and a reply, each with its phrase list.
	/// </summary>
	static void ProfileStatus(GameObject profile)
	{
		UiProfileStatus status = Child<UiProfileStatus>(profile, "UiProfileStatus", Button("Selection", "Replies"), Text("StatusTitle", "Status"),
			Text("TxtCurrentStatus", ""), Item("TxtMessageTemplate", false, true, Text("TxtMessage", ""), Text("TxtMessageDate", ""),
				Text("TxtMessageName", "", true, true), Item("MessagePic", true, true), Item("IgnoredIcon", false)));
		status._TitleMineText = new LocaleString("My status");
		status._TitleOthersText = new LocaleString("Status");
		status._GibberishToolTipText = new LocaleString("Only phrases are shown.");
		status.gameObject.AddComponent<UiProfileStatusMenu>();
		status.gameObject.AddComponent<UiProfileStatusSubMenu>()._Visible = false;
		status._StatusPost = StatusPost(profile, "StatusPost", status);
		status._StatusReply = StatusPost(profile, "StatusReply", status);
	}

	static UiUserStatusPost StatusPost(GameObject profile, string name, UiProfileStatus status)
	{
		UiUserStatusPost post = Child<UiUserStatusPost>(profile, name, Button("PhrasesBtn", "Phrases"), Button("PostBtn", "Post"), Button("ClearBtn", "Clear"),
			Text("TxtCount", ""), new UiItemInfo { _Name = "EditMessagePhrase", _Type = UiItemType.EDITBOX, _Interactive = true },
			new UiItemInfo { _Name = "EditMessageOpen", _Type = UiItemType.EDITBOX, _Interactive = true },
			Text("BkgPhraseList", "", false, true), Text("TxtPhrase", "", false, true));
		post._StatusUI = status;
		post._PhraseList = new TextAsset(PhraseListXml);
		GameObject go = post.gameObject;
		go.AddComponent<UiDropDownMenu>()._Visible = false;
		UiPhraseListMenu phrases = go.AddComponent<UiPhraseListMenu>();
		phrases._Visible = false;
		phrases._BackgroundName = "BkgPhraseList";
		go.AddComponent<UiPhraseListHeaderMenu>()._Visible = false;
		return post;
	}

	static Object MessageBoardPrefab()
	{
		UiMessageBoard board = Ui<UiMessageBoard>("PfUiMessageBoard", true,
			new UiItemInfo { _Name = "EditPost", _Type = UiItemType.EDITBOX, _Interactive = true, _MaxNumCharacters = 80 },
			Button("BtnPost", "Post"),
			Button("BtnReply", "Reply"),
			Button("BtnClose", "Close"),
			Text("MessageTemplate", "", false, true));
		GameObject go = board.gameObject;
		Child<UiMessageThreadMenu>(go, "ThreadMenu");
		Child<UiMessageBoardTabMenu>(go, "TabMenu",
			new UiItemInfo { _Name = "AllMessages", _Type = UiItemType.TOGGLEBUTTON, _Text = "All messages", _Interactive = true, _CheckedWhenUp = true },
			new UiItemInfo { _Name = "Messages", _Type = UiItemType.TOGGLEBUTTON, _Text = "My messages", _Interactive = true, _CheckedWhenUp = true });
		// The post box with the phrases (shown without open chat); the board's buttons post.
		UiUserStatusPost post = StatusPost(go, "PostUI", null);
		post._Visible = false;
		post._ItemInfo[1]._Visible = false;
		return go;
	}
}
