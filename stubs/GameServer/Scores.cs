// Scores area of the game's server stand-in (see Server.cs): each user's scores per game module (the
// high-score tables: the top 10 of everyone, and the user's own), the coins a game pays out, the
// achievement tasks each user has done, and the ranks those tasks' points reach.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace GameServer
{
	public partial class ServerState
	{
		public ScoresState Scores = new ScoresState();
	}

	public class ScoresState
	{
		public List<ScoreEntry> Entries = new List<ScoreEntry>();
		public List<AchievementTask> Tasks = new List<AchievementTask>();
		/// <summary>Ranks by the points a user's tasks reach (each task done is worth TaskPoints).</summary>
		public List<Rank> Ranks = Rank.Defaults();
		public int TaskPoints = 10;
		/// <summary>Points of the score that pay one coin.</summary>
		public int PointsPerCoin = 10;
	}

	public class ScoreEntry
	{
		public string UserID;
		public string Module;
		public int Level;
		public int Difficulty;
		public int Score;
		public DateTime Date;
	}

	public class AchievementTask
	{
		public string UserID;
		public int AchievementID;
		public int Value;
		public string RelatedID;
		public DateTime Date;
	}

	public class Rank
	{
		public int RankID;
		public string Name;
		public int Points;

		public static List<Rank> Defaults()
		{
			string[] names = { "Rookie", "Rider", "Racer", "Ace", "Legend" };
			int[] points = { 0, 50, 150, 300, 500 };
			return names.Select((n, i) => new Rank { RankID = i + 1, Name = n, Points = points[i] }).ToList();
		}
	}

	public partial class Server
	{
		private ScoresState Scores
		{
			get { return State.Scores; }
		}

		/// <summary>Records a game's score for the token's user in that game module.</summary>
		[WebMethod]
		public string SetScore(string apiToken, string module, string level, string difficulty, string score)
		{
			Scores.Entries.Add(new ScoreEntry { UserID = UserIDOf(apiToken), Module = module ?? string.Empty, Level = Int(level),
				Difficulty = Int(difficulty), Score = Int(score), Date = DateTime.UtcNow });
			return "true";
		}

		/// <summary>The best scores of everyone in the module (all modules when none is named), best first.</summary>
		[WebMethod]
		public string GetTopScores(string apiToken, string module, string count)
		{
			UserIDOf(apiToken);
			return ScoreList(Scores.Entries.Where(e => string.IsNullOrEmpty(module) || e.Module == module), Int(count));
		}

		/// <summary>The token's user's best scores in the module (all modules when none is named), best first, ten at most.</summary>
		[WebMethod]
		public string GetMyScores(string apiToken, string module)
		{
			string userID = UserIDOf(apiToken);
			return ScoreList(Scores.Entries.Where(e => e.UserID == userID && (string.IsNullOrEmpty(module) || e.Module == module)), 10);
		}

		/// <summary>The coins a game of that score pays (one per PointsPerCoin points).</summary>
		[WebMethod]
		public string GetPayout(string apiToken, string module, string score)
		{
			UserIDOf(apiToken);
			return (Math.Max(0, Int(score)) / Scores.PointsPerCoin).ToString();
		}

		/// <summary>Records an achievement task the token's user has done; answers the user's rank ID.</summary>
		[WebMethod]
		public string SetAchievementTask(string apiToken, string achievementID, string value, string relatedID)
		{
			string userID = UserIDOf(apiToken);
			Scores.Tasks.Add(new AchievementTask { UserID = userID, AchievementID = Int(achievementID), Value = Int(value),
				RelatedID = relatedID, Date = DateTime.UtcNow });
			return RankOf(userID).ToString();
		}

		/// <summary>The achievement IDs the token's user has done, each once.</summary>
		[WebMethod]
		public string GetUserAchievements(string apiToken)
		{
			string userID = UserIDOf(apiToken);
			return new XElement("ArrayOfInt", Scores.Tasks.Where(t => t.UserID == userID).Select(t => t.AchievementID).Distinct()
				.Select(id => new XElement("int", id))).ToString();
		}

		/// <summary>The ranks: ID, name, and the image named after it.</summary>
		[WebMethod]
		public string GetRanks(string apiToken)
		{
			return new XElement("ArrayOfUserRank", Scores.Ranks.Select(r => new XElement("UserRank", new XElement("RankID", r.RankID),
				new XElement("Name", r.Name), new XElement("Image", "RS_DATA/Ranks/Rank" + r.RankID + ".png")))).ToString();
		}

		/// <summary>The rank a user's tasks reach (1 with none).</summary>
		public int RankOf(string inUserID)
		{
			int points = Scores.Tasks.Count(t => t.UserID == inUserID) * Scores.TaskPoints;
			return Scores.Ranks.Where(r => r.Points <= points).Select(r => r.RankID).DefaultIfEmpty(1).Max();
		}

		private string ScoreList(IEnumerable<ScoreEntry> inEntries, int inCount)
		{
			return new XElement("ArrayOfScore", inEntries.OrderByDescending(e => e.Score).ThenBy(e => e.Date).Take(inCount).Select(e =>
				new XElement("Score", new XElement("Name", DisplayNameOf(e.UserID)), new XElement("Value", e.Score),
					new XElement("Date", e.Date.ToString("yyyy-MM-dd"))))).ToString();
		}
	}
}
