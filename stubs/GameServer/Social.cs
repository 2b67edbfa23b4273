// Social area of the game's server stand-in (see Server.cs): buddies and buddy requests (send, accept,
// reject, block), online status (a user holding a valid token is online), status posts and replies on
// message boards, the user message queue (buddy requests, gifts, achievement alerts), profiles with
// their questions and answers, and announcements.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace GameServer
{
	public partial class ServerState
	{
		public SocialState Social = new SocialState();
	}

	public class SocialState
	{
		public List<BuddyLink> Buddies = new List<BuddyLink>();
		public List<UserMessage> Messages = new List<UserMessage>();
		public List<BoardPost> Posts = new List<BoardPost>();
		/// <summary>User ID -> question ID -> answer ID.</summary>
		public Dictionary<string, Dictionary<int, int>> Answers = new Dictionary<string, Dictionary<int, int>>();
		public List<ProfileQuestionDef> Questions = ProfileQuestionDef.Defaults();
		public List<Dictionary<string, string>> Announcements = new List<Dictionary<string, string>>
		{
			new Dictionary<string, string> { { "Type", "Message" }, { "Description", "Welcome" }, { "AnnouncementText", "[Message]Welcome! Race your friends and post on their boards.[/Message]" } },
			new Dictionary<string, string> { { "Type", "Video" }, { "Description", "Trailer" }, { "AnnouncementText", "[Video]RS_DATA/Trailer.mp4[/Video]" } }
		};
		public int LastQueueID;
		public int LastMessageID;
	}

	/// <summary>Owner's relation to Buddy: ACCEPTED, APPROVING (a request of the owner's waiting for Buddy), RequestRejected, BlockedByUser.</summary>
	public class BuddyLink
	{
		public string Owner;
		public string Buddy;
		public string Status;
	}

	/// <summary>A queued message for a user: TypeID 5 buddy request, 6 request approved, others (gifts, alerts) as posted.</summary>
	public class UserMessage
	{
		public int QueueID;
		public int MessageID;
		public string To;
		public string From;
		public int TypeID;
		public string Data;
		public bool IsNew = true;
		public bool Deleted;
	}

	/// <summary>A message on a user's board (Board): a status (ListType 2), a board post (1), or a reply (ReplyTo).</summary>
	public class BoardPost
	{
		public int MessageID;
		public string Board;
		public string Creator;
		public string Content;
		public int Level;
		public int ListType;
		public int ReplyTo;
		public DateTime CreateTime;
	}

	public class ProfileQuestionDef
	{
		public int ID;
		public int CategoryID;
		public string DisplayText;
		public int[] Answers;
		public string[] AnswerTexts;

		/// <summary>Category 1: gender, country, mood, favourite (one answer each); category 3: groups (32 in, 33 out).</summary>
		public static List<ProfileQuestionDef> Defaults()
		{
			return new List<ProfileQuestionDef>
			{
				new ProfileQuestionDef { ID = 1, CategoryID = 1, DisplayText = "Gender", Answers = new[] { 1, 2 }, AnswerTexts = new[] { "Boy", "Girl" } },
				new ProfileQuestionDef { ID = 2, CategoryID = 1, DisplayText = "Country", Answers = new[] { 3, 4, 5 }, AnswerTexts = new[] { "USA", "Canada", "UK" } },
				new ProfileQuestionDef { ID = 3, CategoryID = 1, DisplayText = "Mood", Answers = new[] { 6, 7, 8 }, AnswerTexts = new[] { "Happy", "Sleepy", "Excited" } },
				new ProfileQuestionDef { ID = 4, CategoryID = 1, DisplayText = "Favourite track", Answers = new[] { 9, 10, 11 }, AnswerTexts = new[] { "Galaxy", "Ice", "Lava" } },
				new ProfileQuestionDef { ID = 20, CategoryID = 3, DisplayText = "Speed Racers", Answers = new[] { 32, 33 }, AnswerTexts = new[] { "In", "Out" } },
				new ProfileQuestionDef { ID = 21, CategoryID = 3, DisplayText = "Math Whizzes", Answers = new[] { 32, 33 }, AnswerTexts = new[] { "In", "Out" } }
			};
		}
	}

	public partial class Server
	{
		private SocialState Social
		{
			get { return State.Social; }
		}

		// ---- buddies

		[WebMethod]
		public string GetBuddyList(string apiToken)
		{
			string me = UserIDOf(apiToken);
			return new XElement("BuddyList", new XElement("Buddy", Social.Buddies.Where(b => b.Owner == me).Select(b => BuddyXml(b.Buddy, b.Status)))).ToString();
		}

		/// <summary>A request to the user; a request to someone who asked me already makes us buddies.</summary>
		[WebMethod]
		public string AddBuddy(string apiToken, string buddyID)
		{
			string me = UserIDOf(apiToken);
			if (me == buddyID || Accounts.Users.Find(u => u.UserID == buddyID && u.ParentID != null) == null)
				throw new ServerFault("no such player");
			if (Link(buddyID, me)?.Status == "BlockedByUser")
				return "BlockedByUser";
			if (Link(buddyID, me)?.Status == "APPROVING")
				return ApproveBuddy(apiToken, buddyID);
			SetLink(me, buddyID, "APPROVING");
			Queue(buddyID, me, 5, string.Empty);
			return "APPROVING";
		}

		[WebMethod]
		public string ApproveBuddy(string apiToken, string buddyID)
		{
			string me = UserIDOf(apiToken);
			if (Link(buddyID, me)?.Status != "APPROVING")
				throw new ServerFault("no request from that player");
			SetLink(buddyID, me, "ACCEPTED");
			SetLink(me, buddyID, "ACCEPTED");
			DropRequests(me, buddyID);
			Queue(buddyID, me, 6, string.Empty);
			return "ACCEPTED";
		}

		[WebMethod]
		public string RejectBuddy(string apiToken, string buddyID)
		{
			string me = UserIDOf(apiToken);
			if (Link(buddyID, me)?.Status != "APPROVING")
				throw new ServerFault("no request from that player");
			SetLink(buddyID, me, "RequestRejected");
			DropRequests(me, buddyID);
			return "RequestRejected";
		}

		/// <summary>Ends any relation; the blocked player can't ask again.</summary>
		[WebMethod]
		public string BlockBuddy(string apiToken, string buddyID)
		{
			string me = UserIDOf(apiToken);
			Social.Buddies.RemoveAll(b => b.Owner == buddyID && b.Buddy == me);
			SetLink(me, buddyID, "BlockedByUser");
			DropRequests(me, buddyID);
			return "BlockedByUser";
		}

		/// <summary>Up to count players (children) who are neither me nor in my list.</summary>
		[WebMethod]
		public string GetRandomUsers(string apiToken, string count)
		{
			string me = UserIDOf(apiToken);
			IEnumerable<Account> others = Accounts.Users.Where(u => u.ParentID != null && u.UserID != me && Link(me, u.UserID) == null);
			return new XElement("ArrayOfBuddy", others.Take(Int(count)).Select(u => BuddyXml(u.UserID, "UNKNOWN"))).ToString();
		}

		/// <summary>My buddies with each one's latest status.</summary>
		[WebMethod]
		public string GetBuddyStatusList(string apiToken)
		{
			string me = UserIDOf(apiToken);
			return new XElement("ArrayOfBuddyStatusMessage", Social.Buddies.Where(b => b.Owner == me && b.Status == "ACCEPTED").Select(b =>
				new XElement("BuddyStatusMessage", BuddyXml(b.Buddy, b.Status), PostXml(LatestStatus(b.Buddy), "StatusMessage")))).ToString();
		}

		// ---- user messages

		/// <summary>A message coming in for a user (a gift, an alert ...: what the game's other services send; a test's own call).</summary>
		public int SendUserMessage(string inTo, string inFrom, int inTypeID, string inData)
		{
			int id = Queue(inTo, inFrom, inTypeID, inData);
			Save();
			return id;
		}

		[WebMethod]
		public string GetUserMessageQueue(string apiToken, string showOldMessages)
		{
			string me = UserIDOf(apiToken);
			bool old = Bool(showOldMessages);
			return new XElement("ArrayOfMessageInfo", Social.Messages.Where(m => m.To == me && !m.Deleted && (old || m.IsNew)).Select(m => MessageXml(m, "MessageInfo"))).ToString();
		}

		[WebMethod]
		public string SaveMessage(string apiToken, string queueID, string isNew, string isDeleted)
		{
			string me = UserIDOf(apiToken);
			UserMessage message = Social.Messages.Find(m => m.QueueID == Int(queueID) && m.To == me);
			if (message == null)
				throw new ServerFault("no such message");
			message.IsNew = Bool(isNew);
			message.Deleted = Bool(isDeleted);
			return "true";
		}

		/// <summary>The user's board, newest first.</summary>
		[WebMethod]
		public string GetMessageBoard(string apiToken, string userID)
		{
			UserIDOf(apiToken);
			return new XElement("Conversation", new XElement("Messages", Social.Posts.Where(p => p.Board == userID).OrderByDescending(p => p.MessageID).Select(p => PostXml(p, "Message")))).ToString();
		}

		/// <summary>My queued messages as combined list entries (type 1, the MessageInfo as body), then my open challenges (type 2, Challenges.cs); another user's list is not mine to read.</summary>
		[WebMethod]
		public string GetCombinedListMessage(string apiToken, string userID)
		{
			string me = UserIDOf(apiToken);
			return new XElement("ArrayOfCombinedListMessage", userID != me ? null : Social.Messages.Where(m => m.To == me && !m.Deleted).Select(m =>
				new XElement("CombinedListMessage", new XElement("MessageType", 1), new XElement("MessageBody", MessageXml(m, "MessageInfo").ToString()))).Concat(ChallengeListMessages(me))).ToString();
		}

		// ---- statuses and board posts

		/// <summary>The user's latest status and its replies (oldest first).</summary>
		[WebMethod]
		public string GetStatusConversation(string apiToken, string userID)
		{
			UserIDOf(apiToken);
			BoardPost status = LatestStatus(userID);
			if (status == null)
				return string.Empty;
			return new XElement("Conversation", new XElement("Messages", new[] { status }.Concat(Social.Posts.Where(p => p.ReplyTo == status.MessageID))
				.Select(p => PostXml(p, "Message")))).ToString();
		}

		/// <summary>listType 2: my status; 1: a post on the board of the user named by the tag (mine when none); a tag "rtm=ID" replies to that message.</summary>
		[WebMethod]
		public string PostNewMessageToList(string apiToken, string content, string level, string listType, string tag)
		{
			string me = UserIDOf(apiToken);
			XElement result = new XElement("MessageBoardPostResult");
			if (string.IsNullOrWhiteSpace(content) || content.Trim() == "0")
				return Add(result, "ErrorID", 1).ToString();
			BoardPost post = new BoardPost { MessageID = ++Social.LastMessageID, Creator = me, Board = me, Content = content.Trim(), Level = Int(level), ListType = Int(listType), CreateTime = DateTime.UtcNow };
			tag = tag ?? string.Empty;
			if (tag.StartsWith("rtm="))
			{
				BoardPost to = Social.Posts.Find(p => p.MessageID == Int(tag.Substring(4)));
				if (to == null)
					throw new ServerFault("no such message");
				post.ReplyTo = to.ReplyTo != 0 ? to.ReplyTo : to.MessageID;
				post.Board = to.Board;
			}
			else if (tag.Length > 0)
				post.Board = tag;
			Social.Posts.Add(post);
			return Add(Add(Add(result, "ErrorID", 0), "MessageID", post.MessageID), "CreateTime", post.CreateTime.ToString("o")).ToString();
		}

		// ---- profiles

		[WebMethod]
		public string GetUserProfile(string apiToken, string userID)
		{
			UserIDOf(apiToken);
			Account user = Accounts.Users.Find(u => u.UserID == userID);
			if (user == null)
				throw new ServerFault("no such user");
			Dictionary<int, int> answers;
			Social.Answers.TryGetValue(userID, out answers);
			return new XElement("UserProfile", new XElement("UserID", userID), new XElement("DisplayName", DisplayNameOf(userID)),
				new XElement("Member", "false"), new XElement("AvatarInfo", new XElement("AchievementInfo", new XElement("RankID", 0))),
				new XElement("Answers", (answers ?? new Dictionary<int, int>()).Select(a => new XElement("ProfileUserAnswer",
					new XElement("QuestionID", a.Key), new XElement("AnswerID", a.Value))))).ToString();
		}

		[WebMethod]
		public string GetQuestionList(string apiToken, string categoryID)
		{
			return new XElement("ProfileQuestionList", new XElement("Questions", Social.Questions.Where(q => q.CategoryID == Int(categoryID)).Select(q =>
				new XElement("ProfileQuestion", new XElement("ID", q.ID), new XElement("DisplayText", q.DisplayText), new XElement("ImageURL", string.Empty),
					new XElement("Answers", q.Answers.Select((a, i) => new XElement("ProfileAnswer", new XElement("ID", a), new XElement("DisplayText", q.AnswerTexts[i])))))))).ToString();
		}

		/// <summary>Answers one of my profile questions with one of its answers.</summary>
		[WebMethod]
		public string SetProfileAnswer(string apiToken, string questionID, string answerID)
		{
			string me = UserIDOf(apiToken);
			ProfileQuestionDef question = Social.Questions.Find(q => q.ID == Int(questionID));
			if (question == null || !question.Answers.Contains(Int(answerID)))
				throw new ServerFault("no such answer");
			if (!Social.Answers.ContainsKey(me))
				Social.Answers[me] = new Dictionary<int, int>();
			Social.Answers[me][question.ID] = Int(answerID);
			return "true";
		}

		[WebMethod]
		public string GetAnnouncements(string apiToken, string worldID)
		{
			return new XElement("AnnouncementList", new XElement("Announcements", Social.Announcements.Select(a =>
				new XElement("Announcement", a.Select(f => new XElement(f.Key, f.Value)))))).ToString();
		}

		// ---- helpers

		private BuddyLink Link(string inOwner, string inBuddy)
		{
			return Social.Buddies.Find(b => b.Owner == inOwner && b.Buddy == inBuddy);
		}

		private void SetLink(string inOwner, string inBuddy, string inStatus)
		{
			BuddyLink link = Link(inOwner, inBuddy);
			if (link == null)
				Social.Buddies.Add(link = new BuddyLink { Owner = inOwner, Buddy = inBuddy });
			link.Status = inStatus;
		}

		private void DropRequests(string inTo, string inFrom)
		{
			Social.Messages.RemoveAll(m => m.To == inTo && m.From == inFrom && m.TypeID == 5);
		}

		private int Queue(string inTo, string inFrom, int inTypeID, string inData)
		{
			UserMessage message = new UserMessage { QueueID = ++Social.LastQueueID, MessageID = ++Social.LastMessageID, To = inTo, From = inFrom, TypeID = inTypeID, Data = inData ?? string.Empty };
			Social.Messages.Add(message);
			return message.QueueID;
		}

		private BoardPost LatestStatus(string inUserID)
		{
			return Social.Posts.Where(p => p.Creator == inUserID && p.ListType == 2 && p.ReplyTo == 0).OrderByDescending(p => p.MessageID).FirstOrDefault();
		}

		private string DisplayNameOf(string inUserID)
		{
			Account user = Accounts.Users.Find(u => u.UserID == inUserID);
			return (user == null) ? string.Empty : (string.IsNullOrEmpty(user.DisplayName) ? user.UserName : user.DisplayName);
		}

		private XElement BuddyXml(string inUserID, string inStatus)
		{
			return new XElement("Buddy", new XElement("UserID", inUserID), new XElement("DisplayName", DisplayNameOf(inUserID)),
				new XElement("Status", inStatus), new XElement("Online", State.Tokens.ContainsValue(inUserID) ? "true" : "false"));
		}

		private static XElement PostXml(BoardPost inPost, string inName)
		{
			if (inPost == null)
				return null;
			string[] levels = { "NORMAL", "PHRASE", "ID", "Custom", "Level2" };
			return new XElement(inName, new XElement("MessageID", inPost.MessageID), new XElement("Creator", inPost.Creator), new XElement("Content", inPost.Content),
				new XElement("MessageLevel", levels[Math.Clamp(inPost.Level, 0, 4)]), new XElement("CreateTime", inPost.CreateTime.ToString("o")));
		}

		private static XElement MessageXml(UserMessage inMessage, string inName)
		{
			return new XElement(inName, new XElement("UserMessageQueueID", inMessage.QueueID), new XElement("MessageID", inMessage.MessageID),
				new XElement("MessageTypeID", inMessage.TypeID), new XElement("FromUserID", inMessage.From), new XElement("Data", inMessage.Data));
		}

		private static XElement Add(XElement inElement, string inName, object inValue)
		{
			inElement.Add(new XElement(inName, inValue));
			return inElement;
		}
	}
}
