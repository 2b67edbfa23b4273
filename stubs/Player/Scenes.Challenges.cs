// Stand-in for the scene and prefab data of the challenges (Unity's editor data): the
// challenge inbox UiCycleChallenges (+ its menu) with a BtnChallenges item in the title and the hub,
// the friend picker UiSelectFriend that UiChallengeEnd loads (RS_DATA/PfUiSelectFriend.unity3d), the
// profile's challenge list UiProfileChallenges (built into the profile by the social scenes) and the
// challenges dialog it loads (RS_DATA/PfUiChallengesMB.unity3d/PfUiChallengesMB). No art.
using UnityEngine;

public static partial class Scenes
{
	/// <summary>UiChallengeEnd._ChallengeFriendUiURL (the high-scores menu's).</summary>
	public const string SelectFriendURL = "RS_DATA/PfUiSelectFriend.unity3d/PfUiSelectFriend";

	static partial void RegisterChallenges()
	{
		EngineHost.RegisterAsset(SelectFriendURL, SelectFriend);
		EngineHost.RegisterAsset("RS_DATA/PfUiChallengesMB.unity3d/PfUiChallengesMB", ChallengesDialog);
	}

	static partial void TitleChallenges(ObjRefManager refs, UiTitle title)
	{
		title._ItemInfo = With(title._ItemInfo, Button("BtnChallenges", "Challenges"));
		// The player's own profile (its challenge list, UiProfileChallenges) opens from the title of a
		// logged-in player (UiTitle's profile branch needs the user: the title of a player coming back
		// from the hub; the button of the logged-in title layout).
		if (LoginManager.pInstance != null && LoginManager.pInstance.pIsLoggedIn)
			title._ItemInfo = With(title._ItemInfo, Button("BtnProfile", "My profile"));
		title._UiChallenge = Inbox();
		HiddenBuddyList();
	}

	static partial void SpaceCycleChallenges(CycleGameManager game, UiHBSocial hub)
	{
		hub._ItemInfo = With(hub._ItemInfo, Button("BtnChallenges", "Challenges"));
		hub._UiChallenge = Inbox();
		HiddenBuddyList();
	}

	// The inbox flashes the buddy list's challenges button at a new challenge and hides the list when
	// one is accepted (UiBuddyList.pInstance): the title and the hub hold a buddy list, hidden and
	// disabled (it loads nothing; its items and pInstance are there).
	static void HiddenBuddyList()
	{
		UiBuddyList list = ((GameObject)BuddyListPrefab()).GetComponent<UiBuddyList>();
		list.name = "UiBuddyList";
		list._Visible = false;
		list.enabled = false;
		list._ItemInfo = With(list._ItemInfo, Button("BtnChallenges", "Challenges"));
	}

	static UiItemInfo[] With(UiItemInfo[] items, UiItemInfo item)
	{
		UiItemInfo[] all = new UiItemInfo[items.Length + 1];
		items.CopyTo(all, 0);
		all[items.Length] = item;
		return all;
	}

	static ChallengeInviteMessageData[] InviteMessages()
	{
		return new ChallengeInviteMessageData[] { new ChallengeInviteMessageData { _GameID = -1,
			_MessageText = new LocaleString("challenges you to beat [Points] points in [GameName]!") } };
	}

	static UiCycleChallenges Inbox()
	{
		UiCycleChallenges inbox = Ui<UiCycleChallenges>("UiCycleChallenges", false,
			Text("TxtNoChallenges", "", false),
			Item("TempChallenge", false, false, Text("TxtChallenge", ""), Button("BtnYes", "Accept"), Button("BtnNo", "Reject")),
			Button("BtnClose", "Close"));
		inbox._ChallengeMessage = InviteMessages();
		inbox.gameObject.AddComponent<UiCycleChallengesMenu>()._Visible = true;
		return inbox;
	}

	static UnityEngine.Object SelectFriend()
	{
		UiSelectFriend picker = Ui<UiSelectFriend>("PfUiSelectFriend", true,
			Text("TxtTitle", "Challenge your friends"),
			Text("TxtNoFriends", "No friends to challenge yet.", false),
			Item("TemplateItem", false, false, Text("TxtPlayerName", ""),
				new UiItemInfo { _Name = "AniCheckBox", _Type = UiItemType.TOGGLEBUTTON, _Text = "Pick" }),
			Button("BtnSelectAll", "Select all"),
			Button("BtnOK", "OK"),
			Button("BtnClose", "Close"));
		picker._OkButtonName = "BtnOK";
		picker._SelectAllButtonName = "BtnSelectAll";
		picker._TitleTextItemName = "TxtTitle";
		picker.gameObject.AddComponent<UiSelectFriendMenu>()._Visible = true;
		return picker.gameObject;
	}

	/// <summary>
	/// The profile's list of the player's active challenges (one row per challenger); the social
	/// scenes put it into the profile screen, which opens it with BroadcastMessage("OnOpenUI", uid).
	/// </summary>
	public static UiProfileChallenges ProfileChallenges(Transform parent)
	{
		UiProfileChallenges list = Ui<UiProfileChallenges>("UiProfileChallenges", true,
			Text("TxtChallengeCount", "0"),
			Item("MenuTemplate", false, true, Text("TxtChallenge", ""), Text("TxtChallengeTime", "")));
		list.transform.parent = parent;
		list._ChallengeText = new LocaleString("challenged you!");
		list._DaysLeftText = new LocaleString("days left");
		list._HoursLeftText = new LocaleString("hours left");
		list._MinutesLeftText = new LocaleString("minutes left");
		list._SecondsLeftText = new LocaleString("seconds left");
		list._OneSecondLeftText = new LocaleString("second left");
		list.gameObject.AddComponent<UiProfileChallengesMenu>()._Visible = true;
		return list;
	}

	static UnityEngine.Object ChallengesDialog()
	{
		UiChallenges dialog = Ui<UiChallenges>("PfUiChallengesMB", true,
			Item("Challenge", false, false, Text("TxtMessage", ""), Text("TxtTimeRemaing", ""), Button("YesBtn", "Accept"), Button("NoBtn", "Reject")),
			Button("CloseBtn", "Close"));
		dialog._ChallengeMessage = InviteMessages();
		dialog.gameObject.AddComponent<UiChallengesMenu>()._Visible = true;
		return dialog.gameObject;
	}
}
