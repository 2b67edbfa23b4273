/*
 * Wraps each game-server operation as one call to Send, with the server method's name, its
 * parameters as strings (numbers through ToString, objects as XML through Xml, most calls led by
 * the stored token) and a reader that turns the reply text into the result object. Send checks
 * reachability, calls Server.pInstance.Call, syncs ServerTime with the reply, reads the answer and
 * hands ERROR or COMPLETE to Answer. Answer creates a persistent dispatcher object on first use
 * and starts a coroutine that waits one frame before calling the handler. The only state the calls
 * share is mToken, set by SetToken and read at the moment each call is made, and the lazily made
 * dispatcher.
 */
using UnityEngine;
using System;
using System.Collections;
using System.IO;
using System.Xml.Serialization;
using System.Xml;
using Newtonsoft.Json;
using GameServer;

/// <summary>
/// Client of the game's web service. Every call goes out through Send and is answered a frame later
/// through the handler passed with it (COMPLETE with the result, or ERROR), as the callers expect.
/// </summary>
public static class WsWebService
{
	/// <summary>
	/// Empty until SetToken is called; a call made before that sends the empty string as its token,
	/// because each method reads the field when it is called.
	/// </summary>
	private static string mToken = string.Empty;
	/// <summary>
	/// Made by the first Answer and reused after that; Unity's == on a destroyed component makes
	/// this null again, so a destroyed dispatcher is rebuilt on the next answer.
	/// </summary>
	private static WsServiceDispatcher mDispatcher = null;

	/// <summary>
	/// Reading and writing the payloads: results are XML (the service's and the data files' form) or
	/// JSON; objects are written as JSON. A payload that can't be read gives the default (null).
	/// </summary>
	public static class ServiceCall
	{
		/// <summary>
		/// The reply format is chosen from its first non-blank character: "
		/// &lt;int&gt;5&lt;/int&gt;" goes to the XmlSerializer, while "5" or "true" goes to
		/// Json.NET and gives 5 or true.
		/// </summary>
		public static T ProcessResultValue<T>(string inResult)
		{
			if (string.IsNullOrEmpty(inResult))
			{
				// A missing or empty reply is not an error here: Read<bool> gives false and
				// Read<int> gives 0, and the call still ends as COMPLETE.
				return default(T);
			}

			// Either deserializer's exception is logged and turned into default(T), so unreadable
			// text looks the same to the handler as an empty reply and never reaches the catch in
			// Send.
			try
			{
				// Trimming first keeps a reply with leading whitespace or a newline before '<' out
				// of the JSON branch.
				string text = inResult.Trim();
				if (text.StartsWith("<"))
				{
					// The XML root element has to match the serializer's root name for T, or
					// Deserialize throws and the default is returned.
					XmlSerializer serializer = new XmlSerializer(typeof(T));
					using (StringReader reader = new StringReader(text))
					{
						return (T)serializer.Deserialize(reader);
					}
				}
				return JsonConvert.DeserializeObject<T>(text);
			}
			catch (Exception e)
			{
				UtDebug.LogError("ServiceCall: can't read " + typeof(T).Name + ": " + e.Message);
				return default(T);
			}
		}

		/// <summary>
		/// Json.NET writes public fields and properties with its default settings.
		/// </summary>
		public static string ProcessSendObject<T>(T inObject)
		{
			return JsonConvert.SerializeObject(inObject);
		}
	}

	/// <summary>
	/// Only calls made after this one use the new token; calls already sent keep the token they
	/// were given.
	/// </summary>
	public static void SetToken(string inToken)
	{
		mToken = inToken;
	}

	public static void LoginParent(string inUserName, string inPassword, string inChildUserID, string inLocale, WsServiceEventHandler inCallback, object inUserData, UserPolicy inPolicy = null)
	{
		// Parameters are positional strings, so their order here must match what the server method
		// expects; a null policy is sent as "".
		Send(WsServiceType.LOGIN_PARENT, "LoginParent", Read<ParentLoginInfo>, inCallback, inUserData, inUserName, inPassword, inChildUserID, inLocale, Xml(inPolicy));
	}

	public static void LoginParent(string inLocale, ParentLoginData inParentData, WsServiceEventHandler inCallback, object inUserData)
	{
		throw new NotImplementedException("login with parent data: no caller hands UserAgreement a ParentLoginData");
	}

	public static void LoginGuest(string inAppName, string inPlayerName, string inLocale, WsServiceEventHandler inCallback, object inUserData, UserPolicy inPolicy)
	{
		// Answers with the same ParentLoginInfo type as LoginParent, so one handler can read both
		// kinds of login.
		Send(WsServiceType.LOGIN_GUEST, "LoginGuest", Read<ParentLoginInfo>, inCallback, inUserData, inAppName, inPlayerName, inLocale, Xml(inPolicy));
	}

	// LoginManager's handler takes the child login's answer (the child's token) as LOGIN_UI_CHILD.
	public static void LoginChild(string inParentToken, string inChildUserID, string inLocale, WsServiceEventHandler inCallback, object inUserData)
	{
		// Passes the parent token given by the caller rather than mToken, and the reply text (the
		// child token) reaches the handler exactly as sent.
		Send(WsServiceType.LOGIN_UI_CHILD, "LoginChild", Read<string>, inCallback, inUserData, inParentToken, inChildUserID, inLocale);
	}

	public static void LogOffParent(WsServiceEventHandler inCallback, object inUserData)
	{
		// A reply of "true" is read through ProcessResultValue as JSON and reaches the handler as
		// a boxed true.
		Send(WsServiceType.LOGOFF_PARENT, "LogOffParent", Read<bool>, inCallback, inUserData, mToken);
	}

	public static void AuthenticateUser(string inUserName, string inPassword, WsServiceEventHandler inCallback, object inUserData)
	{
		Send(WsServiceType.AUTHENTICATE_USER, "AuthenticateUser", Read<bool>, inCallback, inUserData, inUserName, inPassword);
	}

	public static void RegisterParent(string inAppName, string inEmail, string inPassword, string inChildName, string inCulture, string inMacAddress, bool inIsGuestUserSync, WsServiceEventHandler inCallback, object inUserData, UserPolicy inPolicy)
	{
		// bool.ToString sends "True" or "False", capitalised.
		Send(WsServiceType.REGISTER_PARENT, "RegisterParent", Read<RegistrationResult>, inCallback, inUserData, inAppName, inEmail, inPassword, inChildName, inCulture, inMacAddress, inIsGuestUserSync.ToString(), Xml(inPolicy));
	}

	public static void RegisterChild(string inAppName, string inParentToken, string inChildName, int inDay, int inMonth, int inYear, string inGender, WsServiceEventHandler inCallback, object inUserData)
	{
		// Day, month and year go as separate unpadded numbers: day 5 and month 3 are sent as "5"
		// and "3".
		Send(WsServiceType.REGISTER_UI_CHILD, "RegisterChild", Read<MembershipUserStatus>, inCallback, inUserData, inAppName, inParentToken, inChildName, inDay.ToString(), inMonth.ToString(), inYear.ToString(), inGender);
	}

	public static void ConvertGuest(string inAppName, string inMacAddress, string inParentToken, string inChildName, int inDay, int inMonth, int inYear, string inGender, WsServiceEventHandler inCallback, object inUserData)
	{
		Send(WsServiceType.CONVERT_GUEST, "ConvertGuest", Read<MembershipUserStatus>, inCallback, inUserData, inAppName, inMacAddress, inParentToken, inChildName, inDay.ToString(), inMonth.ToString(), inYear.ToString(), inGender);
	}

	public static void RecoverPassword(string inEmail, WsServiceEventHandler inCallback, object inUserData)
	{
		Send(WsServiceType.RECOVER_PASSWORD, "RecoverPassword", Read<MembershipUserStatus>, inCallback, inUserData, inEmail);
	}

	public static void SendAccountActivationReminder(string inUserName, string inPassword, WsServiceEventHandler inCallback, object inUserData)
	{
		// The raw reply text goes to the ActivationReminderResponse constructor; if it throws,
		// Send catches the exception and reports ERROR.
		Send(WsServiceType.SEND_ACCOUNT_ACTIVATION_REMINDER, "SendAccountActivationReminder", t => new ActivationReminderResponse(t), inCallback, inUserData, inUserName, inPassword);
	}

	public static void IsValidApiToken_V2(WsServiceEventHandler inCallback, object inUserData)
	{
		Send(WsServiceType.IS_VALID_API_TOKEN_V2, "IsValidApiToken_V2", Read<ApiTokenStatus>, inCallback, inUserData, mToken);
	}

	public static void GetUserInfoByApiToken(WsServiceEventHandler inCallback, object inUserData)
	{
		Send(WsServiceType.GET_USER_INFO_BY_API_TOKEN, "GetUserInfoByApiToken", Read<UserInfo>, inCallback, inUserData, mToken);
	}

	/// <summary>
	/// The user's avatar (null when the user has none yet); kept in DataCache under "&lt;UserID&gt;_AvatarData",
	/// and as AvatarData.pInstance when it is the logged-in user's (or no user info is loaded yet).
	/// </summary>
	public static void GetAvatarByUserID(string inUserID, WsServiceEventHandler inCallback, object inUserData)
	{
		// The reader runs inside Send before the handler is queued, so the cache and
		// AvatarData.pInstance are already updated when the handler runs a frame later, even when
		// no handler was given.
		Send(WsServiceType.AVATAR_GET, "GetAvatarByUserID", delegate(string inText)
		{
			AvatarData avatar = (AvatarData)Read<AvatarData>(inText);
			// A null avatar (no avatar, or an unreadable reply) is not cached and leaves
			// AvatarData.pInstance as it was.
			if (avatar != null)
			{
				DataCache.Set(inUserID + "_AvatarData", avatar);
				// With no UserInfo loaded yet, any fetched avatar is taken as the current one.
				if (UserInfo.pInstance == null || UserInfo.pInstance.UserID == inUserID)
				{
					AvatarData.pInstance = avatar;
				}
			}
			return avatar;
		}, inCallback, inUserData, mToken, inUserID);
	}

	public static void SetAvatarData(AvatarData inAvatarData, WsServiceEventHandler inCallback, object inUserData)
	{
		Send(WsServiceType.AVATAR_SET, "SetAvatarData", Read<bool>, inCallback, inUserData, mToken, Xml(inAvatarData));
	}

	public static void GetProductData(WsServiceEventHandler inCallback, object inUserData)
	{
		Send(WsServiceType.GET_PRODUCT_DATA, "GetProductData", Read<ProductData>, inCallback, inUserData, mToken);
	}

	public static void SetProductData(ProductData inData, WsServiceEventHandler inCallback, object inUserData)
	{
		Send(WsServiceType.SET_PRODUCT_DATA, "SetProductData", Read<bool>, inCallback, inUserData, mToken, Xml(inData));
	}

	public static void GetKeyValuePair(int inPairID, WsServiceEventHandler inCallback, object inUserData)
	{
		Send(WsServiceType.GET_KEY_VALUE_PAIR, "GetKeyValuePair", Read<PairData>, inCallback, inUserData, mToken, inPairID.ToString());
	}

	public static void SetKeyValuePair(int inPairID, PairData inData, WsServiceEventHandler inCallback, object inUserData)
	{
		Send(WsServiceType.SET_KEY_VALUE_PAIR, "SetKeyValuePair", Read<bool>, inCallback, inUserData, mToken, inPairID.ToString(), Xml(inData));
	}

	public static void GetCommonInventory(WsServiceEventHandler inCallback, object inUserData)
	{
		Send(WsServiceType.GET_COMMON_INVENTORY, "GetCommonInventory", Read<string>, inCallback, inUserData, mToken);
	}

	public static void GetMarketingMessages(MarketingMsgRequest inRequest, WsServiceEventHandler inCallback, object inUserData)
	{
		// inRequest is read here, before Send, so a null request throws in the caller instead of
		// ending as ERROR.
		Send(WsServiceType.GET_MARKETING_MESSAGES, "GetMarketingMessages", Read<ArrayOfMarketingMessage>, inCallback, inUserData, inRequest.AppInstallID, inRequest.ByProductGroup.ToString());
	}

	// LoginManager and UiCycleOptions take the answer as SET_GAME_CURRENCY; the answer is the new total.
	public static void SetGameCurrency(int inAmount, WsServiceEventHandler inCallback, object inUserData)
	{
		Send(WsServiceType.SET_GAME_CURRENCY, "SetGameCurrency", delegate(string inText)
		{
			// Logged at no level, so this line is always printed, whatever UtDebug._Level is.
			UtDebug.Log("WsWebService: SetGameCurrency +" + inAmount + " = " + inText);
			// A reply of "150" is read as JSON and reaches the handler as a boxed 150, the new
			// total.
			return Read<int>(inText);
		}, inCallback, inUserData, mToken, inAmount.ToString());
	}

	// UiChallengeEnd takes the answer (the coins the game pays) as a boxed int.
	public static void GetPayout(string inModuleName, int inScore, WsServiceEventHandler inCallback, object inUserData)
	{
		Send(WsServiceType.PAYOUT, "GetPayout", Read<int>, inCallback, inUserData, mToken, inModuleName, inScore.ToString());
	}

	public static void SetScore(string inModuleName, int inLevelID, int inDifficulty, int inScore, WsServiceEventHandler inCallback, object inUserData)
	{
		Send(WsServiceType.SET_SCORE, "SetScore", Read<bool>, inCallback, inUserData, mToken, inModuleName, inLevelID.ToString(), inDifficulty.ToString(), inScore.ToString());
	}

	// The answers of GetTopScores/GetMyScores: the list as XML text (<ArrayOfScore><Score><Name/><Value/><Date/></Score>...).
	public static void GetTopScores(string inModuleName, int inCount, WsServiceEventHandler inCallback, object inUserData)
	{
		Send(WsServiceType.GET_TOP_SCORES, "GetTopScores", Read<string>, inCallback, inUserData, mToken, inModuleName, inCount.ToString());
	}

	public static void GetMyScores(string inModuleName, WsServiceEventHandler inCallback, object inUserData)
	{
		Send(WsServiceType.GET_MY_SCORES, "GetMyScores", Read<string>, inCallback, inUserData, mToken, inModuleName);
	}

	// The answer is the user's rank ID (boxed int).
	public static void SetAchievementTask(int inAchievementID, int inValue, string inRelatedID, WsServiceEventHandler inCallback, object inUserData)
	{
		Send(WsServiceType.SET_ACHIEVEMENT_TASK, "SetAchievementTask", Read<int>, inCallback, inUserData, mToken, inAchievementID.ToString(), inValue.ToString(), inRelatedID);
	}

	// The answer is the IDs of the achievements the user has done (int[]).
	public static void GetUserAchievements(WsServiceEventHandler inCallback, object inUserData)
	{
		Send(WsServiceType.GET_USER_ACHIEVEMENTS, "GetUserAchievements", Read<int[]>, inCallback, inUserData, mToken);
	}

	public static void GetRanks(WsServiceEventHandler inCallback, object inUserData)
	{
		Send(WsServiceType.GET_RANKS, "GetRanks", Read<UserRank[]>, inCallback, inUserData, mToken);
	}

	public static void GetDisplayNames(WsServiceEventHandler inCallback, object inUserData)
	{
		Send(WsServiceType.GET_DISPLAYNAME, "GetDisplayNames", Read<DisplayNameList>, inCallback, inUserData, mToken);
	}

	public static void GetDisplayNamesByCategory(int inCategoryID, WsServiceEventHandler inCallback, object inUserData)
	{
		Send(WsServiceType.GET_DISPLAYNAME_BYCATEGORY, "GetDisplayNamesByCategory", Read<DisplayNameList>, inCallback, inUserData, mToken, inCategoryID.ToString());
	}

	public static void GetDisplayNameByUserID(string inUserID, WsServiceEventHandler inCallback, object inUserData)
	{
		Send(WsServiceType.GET_DISPLAY_NAME_BY_USER_ID, "GetDisplayNameByUserID", Read<string>, inCallback, inUserData, mToken, inUserID);
	}

	public static void SetDisplayName(int inDisplayNameID, int inFirstNameID, int inSecondNameID, int inThirdNameID, WsServiceEventHandler inCallback, object inUserData)
	{
		Send(WsServiceType.SET_DISPLAYNAME, "SetDisplayName", Read<bool>, inCallback, inUserData, mToken, inDisplayNameID.ToString(), inFirstNameID.ToString(), inSecondNameID.ToString(), inThirdNameID.ToString());
	}

	public static void GetStatusConversation(string inUserID, WsServiceEventHandler inCallback, object inUserData)
	{
		Send(WsServiceType.GET_STATUS_CONVERSATION, "GetStatusConversation", Read<Conversation>, inCallback, inUserData, mToken, inUserID);
	}

	public static void PostNewMessageToList(string inContent, int inLevel, int inListType, string inTag, WsServiceEventHandler inCallback, object inUserData)
	{
		Send(WsServiceType.NOTIFY_USERS, "PostNewMessageToList", Read<MessageBoardPostResult>, inCallback, inUserData, mToken, inContent, inLevel.ToString(), inListType.ToString(), inTag);
	}

	// Challenges: the answer of GetActiveChallenges is ChallengeInfo[]; Accept/Reject answer the challenge's new ChallengeState.
	public static void GetActiveChallenges(WsServiceEventHandler inCallback, object inUserData)
	{
		Send(WsServiceType.GET_ACTIVE_CHALLENGES, "GetActiveChallenges", Read<ChallengeInfo[]>, inCallback, inUserData, mToken);
	}

	public static void InitiateChallenge(Guid[] inUserIDs, int inGameID, int inGameLevelID, int inGameDifficultyID, int inPointTypeID, int inScore, int inExpiryDays, WsServiceEventHandler inCallback, object inUserData)
	{
		// Guids are joined with their default hyphenated form, for example two IDs become
		// "id1,id2" with no spaces.
		Send(WsServiceType.INITIATE_CHALLENGE, "InitiateChallenge", Read<string>, inCallback, inUserData, mToken, string.Join(",", inUserIDs), inGameID.ToString(), inGameLevelID.ToString(), inGameDifficultyID.ToString(), inPointTypeID.ToString(), inScore.ToString(), inExpiryDays.ToString());
	}

	public static void AcceptChallenge(int inChallengeID, int inScore, WsServiceEventHandler inCallback, object inUserData)
	{
		Send(WsServiceType.ACCEPT_CHALLENGE, "AcceptChallenge", Read<ChallengeState>, inCallback, inUserData, mToken, inChallengeID.ToString(), inScore.ToString());
	}

	public static void RejectChallenge(int inChallengeID, int inScore, WsServiceEventHandler inCallback, object inUserData)
	{
		Send(WsServiceType.REJECT_CHALLENGE, "RejectChallenge", Read<ChallengeState>, inCallback, inUserData, mToken, inChallengeID.ToString(), inScore.ToString());
	}

	public static void SaveMessage(int inUserMessageQueueID, bool inIsNew, bool inIsDeleted, WsServiceEventHandler inCallback, object inUserData)
	{
		// Sends the queue ID with both flags as "False" and "False" when the message is marked
		// read, as WsUserMessage does.
		Send(WsServiceType.SAVE_MESSAGE, "SaveMessage", Read<bool>, inCallback, inUserData, mToken, inUserMessageQueueID.ToString(), inIsNew.ToString(), inIsDeleted.ToString());
	}

	// Buddies (the BuddyList and buddy-list screens): the list, requests (add, approve, reject), blocking, random players.
	public static void GetBuddyList(WsServiceEventHandler inCallback, object inUserData)
	{
		Send(WsServiceType.GET_BUDDY_LIST, "GetBuddyList", Read<BuddyList>, inCallback, inUserData, mToken);
	}

	public static void AddBuddy(string inUserID, WsServiceEventHandler inCallback, object inUserData)
	{
		Send(WsServiceType.ADD_BUDDY, "AddBuddy", Read<BuddyStatus>, inCallback, inUserData, mToken, inUserID);
	}

	public static void ApproveBuddy(string inUserID, WsServiceEventHandler inCallback, object inUserData)
	{
		Send(WsServiceType.APPROVE_BUDDY, "ApproveBuddy", Read<BuddyStatus>, inCallback, inUserData, mToken, inUserID);
	}

	public static void RejectBuddy(string inUserID, WsServiceEventHandler inCallback, object inUserData)
	{
		Send(WsServiceType.REJECT_BUDDY, "RejectBuddy", Read<BuddyStatus>, inCallback, inUserData, mToken, inUserID);
	}

	public static void BlockBuddy(string inUserID, WsServiceEventHandler inCallback, object inUserData)
	{
		Send(WsServiceType.BLOCK_BUDDY, "BlockBuddy", Read<BuddyStatus>, inCallback, inUserData, mToken, inUserID);
	}

	public static void GetRandomUsers(int inCount, WsServiceEventHandler inCallback, object inUserData)
	{
		Send(WsServiceType.GET_RANDOM_USERS, "GetRandomUsers", Read<Buddy[]>, inCallback, inUserData, mToken, inCount.ToString());
	}

	public static void GetBuddyStatusList(WsServiceEventHandler inCallback, object inUserData)
	{
		Send(WsServiceType.GET_BUDDY_STATUS_LIST, "GetBuddyStatusList", Read<BuddyStatusMessage[]>, inCallback, inUserData, mToken);
	}

	// Messages: the user's queue (requests, gifts, alerts), a user's board, the combined list of the user's own entries.
	public static void GetUserMessageQueue(bool inShowOldMessages, WsServiceEventHandler inCallback, object inUserData)
	{
		Send(WsServiceType.GET_USER_MESSAGE_QUEUE, "GetUserMessageQueue", Read<MessageInfo[]>, inCallback, inUserData, mToken, inShowOldMessages.ToString());
	}

	public static void GetMessageBoard(string inUserID, WsServiceEventHandler inCallback, object inUserData)
	{
		Send(WsServiceType.GET_MESSAGE_LIST, "GetMessageBoard", Read<Conversation>, inCallback, inUserData, mToken, inUserID);
	}

	public static void GetCombinedListMessage(string inUserID, WsServiceEventHandler inCallback, object inUserData)
	{
		Send(WsServiceType.GET_COMBINED_LIST_MESSAGE, "GetCombinedListMessage", Read<CombinedListMessage[]>, inCallback, inUserData, mToken, inUserID);
	}

	// Profiles and announcements.
	public static void GetUserProfile(string inUserID, WsServiceEventHandler inCallback, object inUserData)
	{
		Send(WsServiceType.GET_USER_PROFILE, "GetUserProfile", Read<UserProfile>, inCallback, inUserData, mToken, inUserID);
	}

	public static void GetQuestionList(int inCategoryID, WsServiceEventHandler inCallback, object inUserData)
	{
		Send(WsServiceType.GET_QUESTION_LIST, "GetQuestionList", Read<ProfileQuestionList>, inCallback, inUserData, mToken, inCategoryID.ToString());
	}

	public static void SetProfileAnswer(int inQuestionID, int inAnswerID, WsServiceEventHandler inCallback, object inUserData)
	{
		Send(WsServiceType.SET_PROFILE_ANSWER, "SetProfileAnswer", Read<bool>, inCallback, inUserData, mToken, inQuestionID.ToString(), inAnswerID.ToString());
	}

	public static void GetAnnouncements(int inWorldID, WsServiceEventHandler inCallback, object inUserData)
	{
		Send(WsServiceType.GET_ANNOUNCEMENTS, "GetAnnouncements", Read<AnnouncementList>, inCallback, inUserData, mToken, inWorldID.ToString());
	}

	/// <summary>
	/// The answer's text read into the type the handler casts to: an enum by name, text as it is,
	/// anything else through ServiceCall.ProcessResultValue (XML or JSON; nothing gives null).
	/// </summary>
	private static object Read<T>(string inText)
	{
		// Text is returned untouched, so an empty reply arrives as "" (or null) with COMPLETE.
		if (typeof(T) == typeof(string))
		{
			return inText;
		}
		if (typeof(T).IsEnum)
		{
			// Enum.Parse matches names case-sensitively and also takes a numeric string; an
			// unknown name or null throws, and Send turns that into ERROR.
			return Enum.Parse(typeof(T), inText.Trim());
		}
		// Arrays and classes such as int[] or UserRank[] go through ProcessResultValue, so an
		// unreadable reply gives null here with COMPLETE.
		return ServiceCall.ProcessResultValue<T>(inText);
	}

	/// <summary>
	/// An object as the service takes it: XML of the client's type (no declaration); null gives "".
	/// </summary>
	private static string Xml(object inObject)
	{
		// A missing object is sent as an empty parameter rather than being skipped, which keeps
		// later parameters in their positions.
		if (inObject == null)
		{
			return string.Empty;
		}
		// The empty prefix-to-namespace pair keeps the serializer from adding xsi and xsd
		// namespace attributes to the root element.
		XmlSerializerNamespaces namespaces = new XmlSerializerNamespaces();
		namespaces.Add(string.Empty, string.Empty);
		StringWriter text = new StringWriter();
		// ToString is read only after the using block, because disposing the XmlWriter flushes
		// what it has buffered into the StringWriter.
		using (XmlWriter writer = XmlWriter.Create(text, new XmlWriterSettings { OmitXmlDeclaration = true }))
		{
			// Serialising by the runtime type writes the fields of a subclass as well, with that
			// type's root element.
			new XmlSerializer(inObject.GetType()).Serialize(writer, inObject, namespaces);
		}
		return text.ToString();
	}

	/// <summary>
	/// The one place a call leaves the client: the call's name and string parameters go to the
	/// server (stubs/GameServer); its text answer is read into the handler's type, or the call fails
	/// (ERROR, no result). With no network the call fails as unreachable.
	/// </summary>
	private static void Send(WsServiceType inType, string inCall, Func<string, object> inRead, WsServiceEventHandler inCallback, object inUserData, params string[] inParams)
	{
		// When unreachable, the server is not called and the time is not synced, yet the handler
		// still gets ERROR a frame later, so callers see the same asynchronous path either way.
		if (Application.internetReachability == NetworkReachability.NotReachable)
		{
			UtDebug.Log("WsWebService " + inType + ": server unreachable");
			Answer(inType, WsServiceEvent.ERROR, null, inCallback, inUserData);
			return;
		}

		// The call itself is synchronous here; only the handler's delivery is put off by Answer.
		ServerReply reply = Server.pInstance.Call(inCall, inParams);
		// The server time is synced before the error check, so a failed reply still updates it.
		ServerTime.Sync(reply.Time);
		if (reply.Error != null)
		{
			UtDebug.LogWarning("WsWebService " + inCall + " failed: " + reply.Error);
			Answer(inType, WsServiceEvent.ERROR, null, inCallback, inUserData);
			return;
		}

		object result = null;
		// Only exceptions thrown by the reader itself (Enum.Parse, a constructor, a cast in a
		// custom reader) land here; ProcessResultValue handles its own.
		try
		{
			result = inRead(reply.Text);
		}
		catch (Exception e)
		{
			UtDebug.LogError("WsWebService " + inCall + ": unreadable answer: " + e.Message);
			Answer(inType, WsServiceEvent.ERROR, null, inCallback, inUserData);
			return;
		}
		// A null result with COMPLETE is possible, for example an empty reply read as a class
		// type.
		Answer(inType, WsServiceEvent.COMPLETE, result, inCallback, inUserData);
	}

	/// <summary>
	/// Calls the handler back a frame later.
	/// </summary>
	private static void Answer(WsServiceType inType, WsServiceEvent inEvent, object inObject, WsServiceEventHandler inCallback, object inUserData)
	{
		if (mDispatcher == null)
		{
			// DontDestroyOnLoad keeps pending deliveries alive when a scene is loaded between the
			// call and its answer.
			GameObject go = new GameObject("WsWebService");
			UnityEngine.Object.DontDestroyOnLoad(go);
			mDispatcher = go.AddComponent<WsServiceDispatcher>();
		}
		// Each answer gets its own coroutine on the shared dispatcher, so several calls in one
		// frame are delivered independently.
		mDispatcher.StartCoroutine(mDispatcher.Deliver(inType, inEvent, inObject, inCallback, inUserData));
	}

	private class WsServiceDispatcher : MonoBehaviour
	{
		public IEnumerator Deliver(WsServiceType inType, WsServiceEvent inEvent, object inObject, WsServiceEventHandler inCallback, object inUserData)
		{
			// Waiting one frame means the handler never runs inside the caller's own call stack,
			// so code after a WsWebService call always runs before its handler.
			yield return null;

			// A null handler is allowed (SaveMessage is often sent without one); any side effects
			// in the reader have already happened.
			if (inCallback != null)
			{
				// Progress is always 1 because an answer is only delivered once the call has
				// ended.
				inCallback(inType, inEvent, 1.0f, inObject, inUserData);
			}
		}
	}
}
