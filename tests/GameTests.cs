using System;
using System.Collections;
using System.Reflection;
using Xunit;

/// <summary>
/// The "SpaceCycle" hub and the lesson cube menu with its content, reached offline from the title's Play,
/// and the registration bonus of a player logged in as the device's guest.
/// </summary>
public class GameTests
{
	const BindingFlags All = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

	static object Member(object o, string name)
	{
		FieldInfo f = o.GetType().GetField(name, All);
		return f != null ? f.GetValue(o) : o.GetType().GetProperty(name, All).GetValue(o);
	}

	[Fact]
	public void OfflinePlayShowsTheHubAndBackReturnsToTheTitle()
	{
		TestHost t = TestHost.Offline(false);
		string hub = t.Screen("UiHBSocial");
		foreach (string button in new[] { "BtnPlay", "BtnInventory", "BtnStore", "BtnHighScores", "BtnBack" })
			Assert.Contains(button, hub);
		Assert.Null(t.Screen("UiTitle"));

		t.Run("click BtnBack", "wait 1");
		Assert.Null(t.Screen("UiHBSocial"));
		Assert.Contains("BtnPlay", t.Screen("UiTitle"));
	}

	[Fact]
	public void LessonMenuPicksPacketLevelAndDifficultyAndLocksTheRest()
	{
		TestHost t = TestHost.Offline(true);
		t.Run("click BtnPlay", "wait 2");
		string packets = t.Screen("PacketMenu");
		Assert.Contains("\"Addition\"", packets);
		Assert.EndsWith("BtnBuy \"Buy\"", packets);

		// The paid packet is locked: its row and its Buy button lead to the purchase, offline refused.
		foreach (string item in new[] { "PacketName1", "BtnBuy" })
		{
			t.Run("click " + item, "wait 1");
			Assert.Contains("You are not connected to internet.", t.Screen("PfUiGenericDB(Clone)"));
			Assert.Null(t.Screen("LevelMenu"));
			t.Run("click OKBtn");
		}
		t.Run("click PacketName0", "wait 1");
		Assert.Contains("\"Sums to 20\"", t.Screen("LevelMenu"));

		// Member-only level: not selected, the difficulties stay disabled.
		t.Run("click LevelName1");
		Assert.Contains("\"Easy\" (disabled)", t.Screen("DiffMenu"));
		t.Run("click LevelName0");
		Assert.DoesNotContain("(disabled)", t.Screen("DiffMenu"));

		string log = t.Run("click DiffMenu/PacketTemplate#2", "wait 1");
		Assert.Contains("Select Packet:AdditionLessons|Level:Sums to 10|Difficulty:Medium", log);
		Assert.Null(t.Screen("PacketMenu"));
		Assert.Equal("tnLessonsAddL1", t.Get("CmLessonData", "pContentTableName"));
		Assert.Equal(1, t.Get("CmLessonData", "pGamePlayLevel"));

		// The round's questions come from that lesson's table: 10, each with its answer and 3 others.
		object game = t.Get("CycleGameManager", "pInstance");
		Array questions = (Array)Member(Member(game, "mContent"), "pQuestionList");
		Assert.Equal(10, questions.Length);
		foreach (object q in questions)
		{
			IList answers = (IList)Member(q, "pAnswerList");
			string text = (string)((IList)Member(Member(q, "pDisplayArea"), "pText"))[0];
			Assert.Equal(4, answers.Count);
			string[] sum = text.Replace(" =", "").Split(" + ");
			int right = 0;
			foreach (object a in answers)
			{
				bool correct = (bool)Member(a, "pbCorrect");
				string value = (string)((IList)Member(a, "pText"))[0];
				Assert.Equal(correct, int.Parse(sum[0]) + int.Parse(sum[1]) == int.Parse(value));
				right += correct ? 1 : 0;
			}
			Assert.Equal(1, right);
		}
	}

	[Fact]
	public void LessonMenuShownBeforeItsLessonsHaveLoadedOpensOnceTheyHave()
	{
		TestHost t = new TestHost();
		// The hub's scene loaded (as the title's Play loads it), its first frame run.
		t.Run("net off");
		t.Type("RsResourceManager").GetMethod("LoadLevel").Invoke(null, new object[] { "SpaceCycle" });
		t.Run("wait 0.03");
		object menu = Member(t.Get("CycleGameManager", "pInstance"), "_LessonMenu");
		Assert.False((bool)t.Type("UiLessonMB").GetField("mMenuReady", All).GetValue(menu));
		((dynamic)menu).Show();
		t.Run("wait 3");
		Assert.Contains("\"Addition\"", t.Screen("PacketMenu"));
	}

	[Fact]
	public void RegistrationBonusCreditsTheRegisterMessageOnce()
	{
		TestHost t = TestHost.Guest();
		string coinsKey = (string)((dynamic)t.Get("UserInfo", "pInstance")).UserID + "Coins";
		object game = t.Get("CycleGameManager", "pInstance");
		MethodInfo bonus = game.GetType().GetMethod("GiveRegistrationBonus");
		MethodInfo coins = t.Type("UnityEngine.PlayerPrefs").GetMethod("GetInt", new[] { typeof(string) });

		string message = (string)bonus.Invoke(game, null);
		int credited = (int)coins.Invoke(null, new object[] { coinsKey });
		Assert.True(credited > 0);
		Assert.Contains("Coins: " + credited, message);

		// Only once per user.
		Assert.Null(bonus.Invoke(game, null));
		Assert.Equal(credited, (int)coins.Invoke(null, new object[] { coinsKey }));
	}
}
