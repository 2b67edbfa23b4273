// Challenges area of the game's server stand-in (see Server.cs): a player challenges the users a call
// names to beat a score in a game, lesson level and difficulty. Each receiver's challenge is invited
// until accepted or rejected; an accepted one played with a score is won (score above the target) or
// lost; past its expiry date it is no longer open. Open challenges go into the receiver's combined
// message list (type 2) and the active ones (invited or accepted, not expired) into GetActiveChallenges.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace GameServer
{
	public partial class ServerState
	{
		public ChallengesState Challenges = new ChallengesState();
	}

	public class ChallengesState
	{
		public int LastChallengeID;
		public List<Challenge> List = new List<Challenge>();
	}

	/// <summary>One receiver's challenge. State: INVITED, ACCEPTED, REJECTED, WON, LOST (the client's ChallengeState names).</summary>
	public class Challenge
	{
		public int ChallengeID;
		public string FromUserID;
		public string ToUserID;
		public int GameID;
		public int GameLevelID;
		public int GameDifficultyID;
		public int PointTypeID;
		public int Points;
		public DateTime ExpirationDate;
		public string State = "INVITED";
		public int Score = -1;
	}

	public partial class Server
	{
		/// <summary>Challenges each user named (comma-separated IDs) to beat the score; answers the challenge IDs made.</summary>
		[WebMethod]
		public string InitiateChallenge(string apiToken, string userIDs, string gameID, string gameLevelID, string gameDifficultyID, string pointTypeID, string score, string expiryDays)
		{
			string me = UserIDOf(apiToken);
			List<string> made = new List<string>();
			foreach (string to in (userIDs ?? string.Empty).Split(',', StringSplitOptions.RemoveEmptyEntries))
			{
				if (to == me || !Accounts.Users.Any(u => u.UserID == to))
					throw new ServerFault("no such user to challenge: " + to);
				Challenge c = new Challenge { ChallengeID = ++State.Challenges.LastChallengeID, FromUserID = me, ToUserID = to,
					GameID = Int(gameID), GameLevelID = Int(gameLevelID), GameDifficultyID = Int(gameDifficultyID),
					PointTypeID = Int(pointTypeID), Points = Int(score), ExpirationDate = DateTime.UtcNow.AddDays(Int(expiryDays)) };
				State.Challenges.List.Add(c);
				made.Add(c.ChallengeID.ToString());
			}
			if (made.Count == 0)
				throw new ServerFault("no user to challenge");
			return string.Join(",", made);
		}

		/// <summary>Score -1 (none): the receiver accepts; a score: the challenge was played, won above the target, else lost.</summary>
		[WebMethod]
		public string AcceptChallenge(string apiToken, string challengeID, string score)
		{
			Challenge c = OpenChallenge(apiToken, challengeID);
			int points = Int(score);
			c.State = points == -1 ? "ACCEPTED" : (points > c.Points ? "WON" : "LOST");
			c.Score = points;
			return c.State;
		}

		[WebMethod]
		public string RejectChallenge(string apiToken, string challengeID, string score)
		{
			Challenge c = OpenChallenge(apiToken, challengeID);
			c.State = "REJECTED";
			return c.State;
		}

		/// <summary>The token user's active challenges: invited or accepted, not expired.</summary>
		[WebMethod]
		public string GetActiveChallenges(string apiToken)
		{
			string me = UserIDOf(apiToken);
			return new XElement("ArrayOfChallengeInfo", State.Challenges.List.Where(c => c.ToUserID == me && IsActive(c))
				.Select(ChallengeXml)).ToString();
		}

		/// <summary>The user's combined message list entries of the invited, unexpired challenges (type 2).</summary>
		private IEnumerable<XElement> ChallengeListMessages(string inUserID)
		{
			return State.Challenges.List.Where(c => c.ToUserID == inUserID && c.State == "INVITED" && IsActive(c)).Select(c =>
				new XElement("CombinedListMessage", new XElement("MessageType", 2), new XElement("MessageBody", ChallengeXml(c).ToString())));
		}

		private Challenge OpenChallenge(string inToken, string inChallengeID)
		{
			string me = UserIDOf(inToken);
			Challenge c = State.Challenges.List.Find(x => x.ChallengeID == Int(inChallengeID) && x.ToUserID == me);
			if (c == null || !IsActive(c))
				throw new ServerFault("no open challenge " + inChallengeID);
			return c;
		}

		private static bool IsActive(Challenge inChallenge)
		{
			return (inChallenge.State == "INVITED" || inChallenge.State == "ACCEPTED") && inChallenge.ExpirationDate > DateTime.UtcNow;
		}

		private static XElement ChallengeXml(Challenge c)
		{
			return new XElement("ChallengeInfo", new XElement("ChallengeID", c.ChallengeID), new XElement("UserID", c.FromUserID),
				new XElement("ChallengeGameInfo", new XElement("GameID", c.GameID), new XElement("GameLevelID", c.GameLevelID),
					new XElement("GameDifficultyID", c.GameDifficultyID)),
				new XElement("Points", c.Points), new XElement("ExpirationDate", c.ExpirationDate.ToString("o")),
				new XElement("ChallengeState", c.State));
		}
	}
}
