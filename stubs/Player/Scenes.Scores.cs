// Stand-in for the game's prefab data of the high scores, leaderboard and achievements (Unity's
// editor data): "PfUiHighScores" (the online high-score menu HighScores launches, with UiChallengeEnd
// on it), "PfUiLeaderBoard", "PfUserAchieveMents" (the achievement groups and levels, and the
// pop-up "PfUiPopUpAchieveMents"), "PfUiUserAchieveMentsMenu", "PfUiAchievementDB" and the bundle
// RS_DATA/PfUIAchievementBoard.unity3d/PfUIAchievementBoard, with the items the code looks up.
using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
	static partial void RegisterScores()
	{
		EngineHost.RegisterAsset("PfUiHighScores", HighScoresPrefab);
		EngineHost.RegisterAsset("PfUiLeaderBoard", () => Ui<UiLeaderBoard>("PfUiLeaderBoard", true,
			Tab("BtnHighScores", "My Scores"),
			Tab("BtnAchieveMents", "Achievements"),
			Button("BtnClose", "Close")).gameObject);
		EngineHost.RegisterAsset("PfUserAchieveMents", UserAchieveMentsPrefab);
		EngineHost.RegisterAsset("PfUiUserAchieveMentsMenu", () => Board<UiAchieveMents, UiAchieveMentsMenu>("PfUiUserAchieveMentsMenu",
			Text("TxtAchieveMent", ""), Item("AchieveMentPic"), Button("BtnAchieveMent", "Details")));
		EngineHost.RegisterAsset("RS_DATA/PfUIAchievementBoard.unity3d/PfUIAchievementBoard", () => Board<UiAchievementBoard, UiAchievementBoardMenu>(
			"PfUIAchievementBoard", Text("TxtAchieveMent", "")));
		EngineHost.RegisterAsset("PfUiAchievementDB", () => Ui<UiGenericDB>("PfUiAchievementDB", true,
			Item("TemplateName", true, false, Text("AchievementTitle", ""), Item("AchieveMentPic", false), Item("AchieveMentPicEmpty", false)),
			Text("AchievementDesc", ""),
			Button("YesBtn", "Yes", false),
			Button("NoBtn", "No", false),
			Text("OKBtn", "OK", true, true),
			Button("CloseBtn", "Close", false)).gameObject);
	}

	static UiItemInfo Tab(string name, string text)
	{
		return new UiItemInfo { _Name = name, _Type = UiItemType.TOGGLEBUTTON, _Text = text, _CheckedWhenUp = true };
	}

	static GameObject HighScoresPrefab()
	{
		UiHighScores scores = Ui<UiHighScores>("PfUiHighScores", false,
			Text("TxtMessage", ""),
			new UiItemInfo { _Name = "TxtRank", _Type = UiItemType.TEXT, _Visible = false, _Children = new UiItemInfo[] {
				Text("TxtName", ""), Text("TxtScore", ""), Text("TxtDate", "") } },
			Button("BtnClose", "Close"));
		UiChallengeEnd end = scores.gameObject.AddComponent<UiChallengeEnd>();
		end._Visible = false;
		end._ChallengeFriendUiURL = SelectFriendURL;
		end._ItemInfo = new UiItemInfo[] { Text("TxtGameOver", "Game over"), Button("BtnChallenge", "Challenge a friend"),
			Button("BtnReplay", "Play again"), Button("BtnHighScores", "High scores"), Button("BtnOK", "OK") };
		return scores.gameObject;
	}

	// A list of achievements: rows are copies of TemplateName (its children given), listed by the menu
	// TMenu. The menu comes first on the object, so it is awake when the board fills it (Initialize).
	static GameObject Board<TUi, TMenu>(string name, params UiItemInfo[] row) where TUi : UiInterface where TMenu : UiMenu
	{
		GameObject board = Add<TMenu>(name).gameObject;
		TUi ui = board.AddComponent<TUi>();
		ui._ItemInfo = new UiItemInfo[] { Item("TemplateName", false, false, row),
			typeof(TUi) == typeof(UiAchievementBoard) ? Button("OkBtn", "OK") : null };
		return board;
	}

	// The achievement groups, one per AchieveMentType (same order), each with the counts of its levels.
	static GameObject UserAchieveMentsPrefab()
	{
		UiPopUpAchieveMents popUp = Ui<UiPopUpAchieveMents>("PfUiPopUpAchieveMents", false,
			Item("AchieveMentCompleteTexture", true, false, Text("AchieveMentText", "")));
		popUp.mSecToWait = 3;

		UserAchieveMents achievements = Add<UserAchieveMents>("PfUserAchieveMents");
		achievements._PopUpPrefab = popUp.gameObject;
		achievements._AchGrp = new List<UserAchieveMents.AchievementGroup> {
			Group(0, "DodgeEnemies", "Dodge {0} enemies", 20, 100, 200, 500),
			Group(1, "DestroyEnemies", "Destroy {0} enemies", 50, 100, 200, 500),
			Group(2, "ChallePlayers", "Challenge {0} players", 1, 5, 50, 100, 200),
			Group(3, "AcceptChallenges", "Accept {0} challenges", 1, 10, 20),
			Group(4, "WinChallenges", "Win {0} challenges", 1, 5, 15),
			Group(5, "BeatAddition", "Beat the Addition boss", 1),
			Group(6, "BeatSubtraction", "Beat the Subtraction boss", 1),
			Group(7, "BeatAdditionSubtraction", "Beat the Addition and Subtraction boss", 1),
			Group(8, "BeatMultiplication", "Beat the Multiplication boss", 1),
			Group(9, "BeatDivision", "Beat the Division boss", 1),
			Group(10, "BeatMultiplicationDivision", "Beat the Multiplication and Division boss", 1),
			Group(11, "BeatFractions", "Beat the Fractions boss", 1),
			Group(12, "BeatStandardForm", "Beat the Standard Form boss", 1),
			Group(13, "FullHealth", "Beat a boss with full health", 1),
			Group(14, "BossDefeated", "Beat {0} bosses", 1, 5, 10) };
		return achievements.gameObject;
	}

	static UserAchieveMents.AchievementGroup Group(int index, string key, string title, params int[] counts)
	{
		UserAchieveMents.AchievementGroup group = new UserAchieveMents.AchievementGroup();
		group._QuantityInfo = new UserAchieveMents.QuantityInfo { MaxQuantity = counts[counts.Length - 1] };
		group._Info = new UserAchieveMents.AchievementInfo[counts.Length];
		for (int i = 0; i < counts.Length; i++)
		{
			string name = string.Format(title, counts[i]);
			group._Info[i] = new UserAchieveMents.AchievementInfo { _AchievementID = 1000 + index * 10 + i,
				_AchievementTitleName = name, _AchievementDesc = name + ".", _StringToAppend = key, _Quantity = counts[i],
				_IsOfTypeAchievement = true };
		}
		return group;
	}
}
