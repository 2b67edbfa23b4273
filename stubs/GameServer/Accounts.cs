// Accounts area of the game's server stand-in (see Server.cs): parents, children, guests tied to a
// device, API tokens, user info, avatars and display names, product data, key/value pair data,
// game currency, the common inventory, the terms (user agreement) and outgoing mails.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Linq;

namespace GameServer
{
	public partial class ServerState
	{
		public AccountsState Accounts = new AccountsState();
	}

	public class AccountsState
	{
		/// <summary>The terms in force; an account that accepted an older version must accept again (0: none yet).</summary>
		public int TermsVersion;
		public List<Account> Users = new List<Account>();
		public List<DisplayNamePart> DisplayNames = DisplayNamePart.Defaults();
		public List<Mail> Outbox = new List<Mail>();
		public int LastAvatarID;
	}

	public class Account
	{
		public string UserID;
		public string UserName;
		public string PasswordHash;
		/// <summary>A child's parent; null for a parent.</summary>
		public string ParentID;
		/// <summary>A guest parent's device; null for others.</summary>
		public string DeviceID;
		/// <summary>A parent is activated through the link of the activation mail (Activate); until then UnAuthorized.</summary>
		public bool Activated;
		public DateTime ActivationMailSent;
		public int AcceptedTerms;
		public string Gender;
		public DateTime BirthDate;
		public string Avatar;
		public string DisplayName = string.Empty;
		public string ProductData;
		public Dictionary<string, Dictionary<string, string>> Pairs = new Dictionary<string, Dictionary<string, string>>();
		public int GameCurrency;
		/// <summary>Free-text chat, as the parent allows it (off: phrases only).</summary>
		public bool OpenChat;
		public List<string> Inventory = new List<string>();
	}

	/// <summary>A part of a display name: Ordinal 1, 2 or 3 says which.</summary>
	public class DisplayNamePart
	{
		public int DisplayNameID;
		public string Name;
		public int Ordinal;
		public int CategoryID;

		public static List<DisplayNamePart> Defaults()
		{
			string[][] parts = {
				new[] { "Captain", "Rocket", "Turbo", "Cosmic", "Super" },
				new[] { "Star", "Moon", "Comet", "Sky" },
				new[] { "Rider", "Blaster", "Racer", "Zoom" } };
			List<DisplayNamePart> list = new List<DisplayNamePart>();
			for (int ordinal = 1; ordinal <= 3; ordinal++)
			{
				foreach (string name in parts[ordinal - 1])
				{
					list.Add(new DisplayNamePart { DisplayNameID = list.Count + 1, Name = name, Ordinal = ordinal, CategoryID = 1 });
				}
			}
			return list;
		}
	}

	public class Mail
	{
		public string To;
		public string Subject;
		public DateTime Time;
	}

	public partial class Server
	{
		private AccountsState Accounts
		{
			get { return State.Accounts; }
		}

		// ---- parents and guests

		[WebMethod]
		public string RegisterParent(string appName, string email, string password, string childName, string culture, string macAddress, string isGuestUserSync, string policy)
		{
			string status = "Success";
			if (!Regex.IsMatch(email ?? string.Empty, @"^[^@\s]+@[^@\s]+\.[^@\s]+$"))
				status = "InvalidEmail";
			else if (password == null || password.Length < 6)
				status = "InvalidPassword";
			else if (string.IsNullOrWhiteSpace(childName))
				status = "InvalidUserName";
			else if (FindParent(email) != null)
				status = "DuplicateEmail";
			else
			{
				Account parent = NewAccount(email.Trim(), null);
				parent.PasswordHash = Hash(parent.UserID, password);
				SendActivationMail(parent);
				if (Accepts(policy))
					parent.AcceptedTerms = Accounts.TermsVersion;
				Account guest = Bool(isGuestUserSync) ? GuestChild(macAddress) : null;
				if (guest != null)
					MoveGuestChild(guest, parent, childName.Trim());
				else
					NewAccount(childName.Trim(), parent.UserID);
			}
			return new XElement("RegistrationResult", new XElement("Status", status)).ToString();
		}

		[WebMethod]
		public string AuthenticateUser(string userName, string password)
		{
			Account parent = FindParent(userName);
			return (parent != null && parent.PasswordHash == Hash(parent.UserID, password ?? string.Empty)) ? "true" : "false";
		}

		[WebMethod]
		public string LoginParent(string userName, string password, string childUserID, string locale, string policy)
		{
			Account parent = FindParent(userName);
			if (parent == null)
				return LoginInfo(null, "InvalidUserName");
			if (parent.PasswordHash != Hash(parent.UserID, password ?? string.Empty))
				return LoginInfo(null, "InvalidPassword");
			return LoginAccepting(parent, policy);
		}

		/// <summary>The guest account of the device (playerName), made at its first login.</summary>
		[WebMethod]
		public string LoginGuest(string appName, string playerName, string locale, string policy)
		{
			if (string.IsNullOrEmpty(playerName))
				throw new ServerFault("no device id");
			Account guest = Accounts.Users.Find(u => u.DeviceID == playerName);
			if (guest == null)
			{
				guest = NewAccount("Guest" + (Accounts.Users.Count(u => u.DeviceID != null) + 1), null);
				guest.DeviceID = playerName;
				guest.Activated = true;
				guest.AcceptedTerms = Accounts.TermsVersion;
				NewAccount("Guest", guest.UserID);
			}
			return LoginAccepting(guest, policy);
		}

		[WebMethod]
		public string LogOffParent(string apiToken)
		{
			UserIDOf(apiToken);
			State.Tokens.Remove(apiToken);
			return "true";
		}

		[WebMethod]
		public string SendAccountActivationReminder(string userName, string password)
		{
			Account parent = FindParent(userName);
			if (parent == null || parent.PasswordHash != Hash(parent.UserID, password ?? string.Empty))
				throw new ServerFault("invalid user name or password");
			if (parent.Activated)
				return "{\"Status\":\"AlreadyActivated\"}";
			SendActivationMail(parent);
			return "{\"Status\":\"Sent\"}";
		}

		[WebMethod]
		public string RecoverPassword(string email)
		{
			Account parent = FindParent(email);
			if (parent == null || parent.DeviceID != null)
				return "InvalidUserName";
			SendMail(parent.UserName, "Reset your password");
			return "Success";
		}

		/// <summary>What the activation mail's link does (a test's own call; the player: "Activated": true in the state file).</summary>
		public void Activate(string inEmail)
		{
			FindParent(inEmail).Activated = true;
			Save();
		}

		// ---- children

		[WebMethod]
		public string RegisterChild(string appName, string parentToken, string childName, string day, string month, string year, string gender)
		{
			Account parent = ParentOf(parentToken);
			string status = ChildStatus(parent, childName, day, month, year);
			if (status == "Success")
			{
				Account child = NewAccount(childName.Trim(), parent.UserID);
				child.Gender = gender;
				child.BirthDate = new DateTime(Int(year), Int(month), Int(day));
			}
			return status;
		}

		/// <summary>Moves the device's guest player (with its data) to the parent under the new name.</summary>
		[WebMethod]
		public string ConvertGuest(string appName, string macAddress, string parentToken, string childName, string day, string month, string year, string gender)
		{
			Account parent = ParentOf(parentToken);
			Account guest = GuestChild(macAddress);
			if (guest == null)
				return "UserNameInUse";
			string status = ChildStatus(parent, childName, day, month, year);
			if (status == "Success")
			{
				MoveGuestChild(guest, parent, childName.Trim());
				guest.Gender = gender;
				guest.BirthDate = new DateTime(Int(year), Int(month), Int(day));
			}
			return status;
		}

		/// <summary>The child's own token, for a parent token of its parent.</summary>
		[WebMethod]
		public string LoginChild(string parentToken, string childUserID, string locale)
		{
			Account parent = ParentOf(parentToken);
			Account child = Accounts.Users.Find(u => u.UserID == childUserID && u.ParentID == parent.UserID);
			if (child == null)
				throw new ServerFault("no such child");
			return NewToken(child.UserID);
		}

		[WebMethod]
		public string IsValidApiToken_V2(string apiToken)
		{
			return IsValidToken(apiToken) ? "VALID" : "INVALID";
		}

		[WebMethod]
		public string GetUserInfoByApiToken(string apiToken)
		{
			Account user = User(apiToken);
			Account parent = Accounts.Users.Find(u => u.UserID == user.ParentID);
			return new XElement("UserInfo", new XElement("UserID", user.UserID),
				new XElement("MultiplayerEnabled", (parent ?? user).DeviceID == null ? "true" : "false"),
				new XElement("OpenChatEnabled", user.OpenChat ? "true" : "false")).ToString();
		}

		// ---- avatar and display name

		/// <summary>The user's avatar, or nothing when the user has none yet.</summary>
		[WebMethod]
		public string GetAvatarByUserID(string apiToken, string userID)
		{
			UserIDOf(apiToken);
			Account user = Accounts.Users.Find(u => u.UserID == userID);
			return (user == null || user.Avatar == null) ? string.Empty : user.Avatar;
		}

		/// <summary>Keeps the avatar sent; the server gives it its ID and keeps the display name.</summary>
		[WebMethod]
		public string SetAvatarData(string apiToken, string avatar)
		{
			Account user = User(apiToken);
			XElement data = XElement.Parse(avatar);
			string id = (user.Avatar != null) ? (string)XElement.Parse(user.Avatar).Element("Id") : (++Accounts.LastAvatarID).ToString();
			SetElement(data, "Id", id);
			SetElement(data, "DisplayName", user.DisplayName);
			user.Avatar = data.ToString();
			return "true";
		}

		[WebMethod]
		public string GetDisplayNames(string apiToken)
		{
			UserIDOf(apiToken);
			return NameList(Accounts.DisplayNames);
		}

		[WebMethod]
		public string GetDisplayNamesByCategory(string apiToken, string categoryID)
		{
			UserIDOf(apiToken);
			return NameList(Accounts.DisplayNames.FindAll(d => d.CategoryID == Int(categoryID)));
		}

		[WebMethod]
		public string GetDisplayNameByUserID(string apiToken, string userID)
		{
			UserIDOf(apiToken);
			Account user = Accounts.Users.Find(u => u.UserID == userID);
			if (user == null)
				throw new ServerFault("no such user");
			return user.DisplayName;
		}

		/// <summary>Names the avatar (its ID) from three parts: first, then second and third joined (second 0: none).</summary>
		[WebMethod]
		public string SetDisplayName(string apiToken, string avatarID, string firstNameID, string secondNameID, string thirdNameID)
		{
			Account user = User(apiToken);
			if (user.Avatar == null || (string)XElement.Parse(user.Avatar).Element("Id") != avatarID)
				throw new ServerFault("not the user's avatar");
			string rest = (Int(secondNameID) == 0 ? string.Empty : Part(secondNameID, 2)) + Part(thirdNameID, 3);
			user.DisplayName = Part(firstNameID, 1) + (rest.Length > 0 ? " " + rest : string.Empty);
			XElement data = XElement.Parse(user.Avatar);
			SetElement(data, "DisplayName", user.DisplayName);
			user.Avatar = data.ToString();
			return "true";
		}

		// ---- user data

		[WebMethod]
		public string GetProductData(string apiToken)
		{
			return User(apiToken).ProductData ?? string.Empty;
		}

		[WebMethod]
		public string SetProductData(string apiToken, string productData)
		{
			XElement.Parse(productData);
			User(apiToken).ProductData = productData;
			return "true";
		}

		[WebMethod]
		public string GetKeyValuePair(string apiToken, string pairID)
		{
			Dictionary<string, string> pairs;
			User(apiToken).Pairs.TryGetValue(pairID, out pairs);
			return new XElement("PairData", new XElement("Pairs", (pairs ?? new Dictionary<string, string>()).Select(p =>
				new XElement("Pair", new XElement("PairKey", p.Key), new XElement("PairValue", p.Value))))).ToString();
		}

		/// <summary>Sets the keys sent (a PairData's Pairs); keys not sent stay.</summary>
		[WebMethod]
		public string SetKeyValuePair(string apiToken, string pairID, string pairData)
		{
			Account user = User(apiToken);
			Dictionary<string, string> pairs;
			if (!user.Pairs.TryGetValue(pairID, out pairs))
				user.Pairs[pairID] = pairs = new Dictionary<string, string>();
			foreach (XElement pair in XElement.Parse(pairData).Descendants("Pair"))
				pairs[(string)pair.Element("PairKey")] = (string)pair.Element("PairValue") ?? string.Empty;
			return "true";
		}

		/// <summary>Adds the amount to the user's game currency; answers the new total.</summary>
		[WebMethod]
		public string SetGameCurrency(string apiToken, string amount)
		{
			Account user = User(apiToken);
			user.GameCurrency += Int(amount);
			return user.GameCurrency.ToString();
		}

		[WebMethod]
		public string GetCommonInventory(string apiToken)
		{
			return new XElement("CommonInventory", User(apiToken).Inventory.Select(i => new XElement("Item", i))).ToString();
		}

		// ---- helpers

		private Account FindParent(string inEmail)
		{
			return Accounts.Users.Find(u => u.ParentID == null && string.Equals(u.UserName, (inEmail ?? string.Empty).Trim(), StringComparison.OrdinalIgnoreCase));
		}

		private Account User(string inToken)
		{
			string id = UserIDOf(inToken);
			return Accounts.Users.Find(u => u.UserID == id);
		}

		private Account ParentOf(string inToken)
		{
			Account parent = User(inToken);
			if (parent.ParentID != null)
				throw new ServerFault("not a parent's token");
			return parent;
		}

		private Account NewAccount(string inName, string inParentID)
		{
			Account account = new Account { UserID = Guid.NewGuid().ToString(), UserName = inName, ParentID = inParentID };
			Accounts.Users.Add(account);
			return account;
		}

		private Account GuestChild(string inDeviceID)
		{
			Account guest = Accounts.Users.Find(u => u.DeviceID != null && u.DeviceID == inDeviceID);
			return (guest == null) ? null : Accounts.Users.Find(u => u.ParentID == guest.UserID);
		}

		/// <summary>The guest player becomes the parent's child; the guest account of the device goes.</summary>
		private void MoveGuestChild(Account inGuestChild, Account inParent, string inName)
		{
			Accounts.Users.RemoveAll(u => u.UserID == inGuestChild.ParentID);
			inGuestChild.ParentID = inParent.UserID;
			inGuestChild.UserName = inName;
		}

		private string ChildStatus(Account inParent, string inName, string inDay, string inMonth, string inYear)
		{
			if (string.IsNullOrWhiteSpace(inName))
				return "InvalidUserName";
			if (Accounts.Users.Exists(u => u.ParentID == inParent.UserID && string.Equals(u.UserName, inName.Trim(), StringComparison.OrdinalIgnoreCase)))
				return "UserNameInUse";
			int year = Int(inYear), month = Int(inMonth), day = Int(inDay);
			if (year < 1900 || month < 1 || month > 12 || day < 1 || day > DateTime.DaysInMonth(year, month) || new DateTime(year, month, day) > DateTime.UtcNow)
				return "InvalidChildBirthDate";
			return "Success";
		}

		/// <summary>Logs the parent (or guest) in, unless terms are pending and the policy sent doesn't accept them.</summary>
		private string LoginAccepting(Account inParent, string inPolicy)
		{
			if (Accepts(inPolicy))
				inParent.AcceptedTerms = Accounts.TermsVersion;
			if (inParent.AcceptedTerms < Accounts.TermsVersion)
				return LoginInfo(null, "PendingTermsAndConditions");
			return LoginInfo(inParent, "Success");
		}

		private string LoginInfo(Account inParent, string inStatus)
		{
			XElement info = new XElement("ParentLoginInfo", new XElement("LoginStatus", inStatus));
			if (inParent != null)
			{
				bool guest = inParent.DeviceID != null;
				info.Add(new XElement("UserID", inParent.UserID), new XElement("UserName", inParent.UserName), new XElement("ApiToken", NewToken(inParent.UserID)),
					new XElement("ChildList", Accounts.Users.FindAll(u => u.ParentID == inParent.UserID).Select(c => new XElement("UserLoginInfo",
						new XElement("UserID", c.UserID), new XElement("UserName", c.UserName), guest ? new XElement("ApiToken", NewToken(c.UserID)) : null))),
					new XElement("UnAuthorized", inParent.Activated ? "false" : "true"),
					new XElement("SendActivationReminder", (!inParent.Activated && DateTime.UtcNow - inParent.ActivationMailSent > TimeSpan.FromDays(1)) ? "true" : "false"));
			}
			return info.ToString();
		}

		private static bool Accepts(string inPolicy)
		{
			if (string.IsNullOrEmpty(inPolicy))
				return false;
			XElement policy = XElement.Parse(inPolicy);
			return Bool((string)policy.Element("TermsAndConditions")) && Bool((string)policy.Element("PrivacyPolicy"));
		}

		private string NameList(List<DisplayNamePart> inParts)
		{
			return new XElement("ArrayOfDisplayName", inParts.Select(d => new XElement("DisplayName",
				new XElement("DisplayNameID", d.DisplayNameID), new XElement("Name", d.Name), new XElement("Ordinal", d.Ordinal)))).ToString();
		}

		private string Part(string inID, int inOrdinal)
		{
			DisplayNamePart part = Accounts.DisplayNames.Find(d => d.DisplayNameID == Int(inID) && d.Ordinal == inOrdinal);
			if (part == null)
				throw new ServerFault("no display name part " + inID);
			return part.Name;
		}

		/// <summary>Sets an element of the client's XML afresh (dropping a nil mark).</summary>
		private static void SetElement(XElement inData, string inName, string inValue)
		{
			inData.Elements(inName).Remove();
			inData.Add(new XElement(inName, inValue));
		}

		private void SendActivationMail(Account inParent)
		{
			inParent.ActivationMailSent = DateTime.UtcNow;
			SendMail(inParent.UserName, "Activate your account");
		}

		private void SendMail(string inTo, string inSubject)
		{
			Accounts.Outbox.Add(new Mail { To = inTo, Subject = inSubject, Time = DateTime.UtcNow });
		}

		private static string Hash(string inSalt, string inPassword)
		{
			return Convert.ToBase64String(SHA256.HashData(Encoding.UTF8.GetBytes(inSalt + ":" + inPassword)));
		}
	}
}
