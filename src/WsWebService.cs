using UnityEngine;
using System;
using System.Collections;
using System.IO;
using System.Xml.Serialization;
using Newtonsoft.Json;

/// <summary>
/// Client of the game's web service. Every call goes out through Send and is answered a frame later
/// through the handler passed with it (COMPLETE with the result, or ERROR), as the callers expect.
/// </summary>
public static class WsWebService
{
	private static string mToken = string.Empty;
	private static WsServiceDispatcher mDispatcher = null;

	/// <summary>
	/// Reading and writing the payloads: results are XML (the service's and the data files' form) or
	/// JSON; objects are written as JSON. A payload that can't be read gives the default (null).
	/// </summary>
	public static class ServiceCall
	{
		public static T ProcessResultValue<T>(string inResult)
		{
			if (string.IsNullOrEmpty(inResult))
			{
				return default(T);
			}

			try
			{
				string text = inResult.Trim();
				if (text.StartsWith("<"))
				{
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

		public static string ProcessSendObject<T>(T inObject)
		{
			return JsonConvert.SerializeObject(inObject);
		}
	}

	public static void SetToken(string inToken)
	{
		mToken = inToken;
	}

	public static void LoginParent(string inUserName, string inPassword, string inChildUserID, string inLocale, WsServiceEventHandler inCallback, object inUserData, UserPolicy inPolicy = null)
	{
		Send(WsServiceType.LOGIN_PARENT, new object[] { inUserName, inPassword, inChildUserID, inLocale, inPolicy }, inCallback, inUserData);
	}

	public static void LoginParent(string inLocale, ParentLoginData inParentData, WsServiceEventHandler inCallback, object inUserData)
	{
		Send(WsServiceType.LOGIN_PARENT, new object[] { inLocale, inParentData }, inCallback, inUserData);
	}

	// LoginManager's handler takes the guest login's answer as LOGIN_CHILD ("this is for the guest login").
	public static void LoginGuest(string inAppName, string inPlayerName, string inLocale, WsServiceEventHandler inCallback, object inUserData, UserPolicy inPolicy)
	{
		Send(WsServiceType.LOGIN_CHILD, new object[] { inAppName, inPlayerName, inLocale, inPolicy }, inCallback, inUserData);
	}

	// LoginManager's handler takes the child login's answer (the child's token) as LOGIN_UI_CHILD.
	public static void LoginChild(string inParentToken, string inChildUserID, string inLocale, WsServiceEventHandler inCallback, object inUserData)
	{
		Send(WsServiceType.LOGIN_UI_CHILD, new object[] { inParentToken, inChildUserID, inLocale }, inCallback, inUserData);
	}

	public static void LogOffParent(WsServiceEventHandler inCallback, object inUserData)
	{
		Send(WsServiceType.LOGOFF_PARENT, new object[] { }, inCallback, inUserData);
	}

	public static void AuthenticateUser(string inUserName, string inPassword, WsServiceEventHandler inCallback, object inUserData)
	{
		Send(WsServiceType.AUTHENTICATE_USER, new object[] { inUserName, inPassword }, inCallback, inUserData);
	}

	public static void RegisterParent(string inAppName, string inEmail, string inPassword, string inChildName, string inCulture, string inMacAddress, bool inIsGuestUserSync, WsServiceEventHandler inCallback, object inUserData, UserPolicy inPolicy)
	{
		Send(WsServiceType.REGISTER_PARENT, new object[] { inAppName, inEmail, inPassword, inChildName, inCulture, inMacAddress, inIsGuestUserSync, inPolicy }, inCallback, inUserData);
	}

	public static void RegisterChild(string inAppName, string inParentToken, string inChildName, int inDay, int inMonth, int inYear, string inGender, WsServiceEventHandler inCallback, object inUserData)
	{
		Send(WsServiceType.REGISTER_UI_CHILD, new object[] { inAppName, inParentToken, inChildName, inDay, inMonth, inYear, inGender }, inCallback, inUserData);
	}

	public static void ConvertGuest(string inAppName, string inMacAddress, string inParentToken, string inChildName, int inDay, int inMonth, int inYear, string inGender, WsServiceEventHandler inCallback, object inUserData)
	{
		Send(WsServiceType.CONVERT_GUEST, new object[] { inAppName, inMacAddress, inParentToken, inChildName, inDay, inMonth, inYear, inGender }, inCallback, inUserData);
	}

	public static void RecoverPassword(string inEmail, WsServiceEventHandler inCallback, object inUserData)
	{
		Send(WsServiceType.RECOVER_PASSWORD, new object[] { inEmail }, inCallback, inUserData);
	}

	public static void SendAccountActivationReminder(string inUserName, string inPassword, WsServiceEventHandler inCallback, object inUserData)
	{
		Send(WsServiceType.SEND_ACCOUNT_ACTIVATION_REMINDER, new object[] { inUserName, inPassword }, inCallback, inUserData);
	}

	public static void IsValidApiToken_V2(WsServiceEventHandler inCallback, object inUserData)
	{
		Send(WsServiceType.IS_VALID_API_TOKEN_V2, new object[] { }, inCallback, inUserData);
	}

	public static void GetUserInfoByApiToken(WsServiceEventHandler inCallback, object inUserData)
	{
		Send(WsServiceType.GET_USER_INFO_BY_API_TOKEN, new object[] { }, inCallback, inUserData);
	}

	public static void GetAvatarByUserID(string inUserID, WsServiceEventHandler inCallback, object inUserData)
	{
		Send(WsServiceType.AVATAR_GET, new object[] { inUserID }, inCallback, inUserData);
	}

	public static void SetAvatarData(AvatarData inAvatarData, WsServiceEventHandler inCallback, object inUserData)
	{
		Send(WsServiceType.AVATAR_SET, new object[] { inAvatarData }, inCallback, inUserData);
	}

	public static void GetProductData(WsServiceEventHandler inCallback, object inUserData)
	{
		Send(WsServiceType.GET_PRODUCT_DATA, new object[] { }, inCallback, inUserData);
	}

	// LoginManager and UiCycleOptions take the answer as SET_GAME_CURRENCY (UiParents waits for EXCHANGE_ITEM_CURRENCY).
	public static void SetGameCurrency(int inAmount, WsServiceEventHandler inCallback, object inUserData)
	{
		Send(WsServiceType.SET_GAME_CURRENCY, new object[] { inAmount }, inCallback, inUserData);
	}

	public static void GetPayout(string inModuleName, int inScore, WsServiceEventHandler inCallback, object inUserData)
	{
		Send(WsServiceType.PAYOUT, new object[] { inModuleName, inScore }, inCallback, inUserData);
	}

	public static void GetDisplayNames(WsServiceEventHandler inCallback, object inUserData)
	{
		Send(WsServiceType.GET_DISPLAYNAME, new object[] { }, inCallback, inUserData);
	}

	public static void GetDisplayNamesByCategory(int inCategoryID, WsServiceEventHandler inCallback, object inUserData)
	{
		Send(WsServiceType.GET_DISPLAYNAME_BYCATEGORY, new object[] { inCategoryID }, inCallback, inUserData);
	}

	public static void GetDisplayNameByUserID(string inUserID, WsServiceEventHandler inCallback, object inUserData)
	{
		Send(WsServiceType.GET_DISPLAY_NAME_BY_USER_ID, new object[] { inUserID }, inCallback, inUserData);
	}

	public static void SetDisplayName(int inDisplayNameID, int inFirstNameID, int inSecondNameID, int inThirdNameID, WsServiceEventHandler inCallback, object inUserData)
	{
		Send(WsServiceType.SET_DISPLAYNAME, new object[] { inDisplayNameID, inFirstNameID, inSecondNameID, inThirdNameID }, inCallback, inUserData);
	}

	public static void GetStatusConversation(string inUserID, WsServiceEventHandler inCallback, object inUserData)
	{
		Send(WsServiceType.GET_STATUS_CONVERSATION, new object[] { inUserID }, inCallback, inUserData);
	}

	// UserStatus takes the post's answer (MessageBoardPostResult) as NOTIFY_USERS.
	public static void PostNewMessageToList(string inContent, int inLevel, int inListType, string inTag, WsServiceEventHandler inCallback, object inUserData)
	{
		Send(WsServiceType.NOTIFY_USERS, new object[] { inContent, inLevel, inListType, inTag }, inCallback, inUserData);
	}

	public static void GetActiveChallenges(WsServiceEventHandler inCallback, object inUserData)
	{
		Send(WsServiceType.GET_ACTIVE_CHALLENGES, new object[] { }, inCallback, inUserData);
	}

	public static void InitiateChallenge(Guid[] inUserIDs, int inGameID, int inGameLevelID, int inGameDifficultyID, int inPointTypeID, int inScore, int inExpiryDays, WsServiceEventHandler inCallback, object inUserData)
	{
		Send(WsServiceType.INITIATE_CHALLENGE, new object[] { inUserIDs, inGameID, inGameLevelID, inGameDifficultyID, inPointTypeID, inScore, inExpiryDays }, inCallback, inUserData);
	}

	public static void AcceptChallenge(int inChallengeID, int inScore, WsServiceEventHandler inCallback, object inUserData)
	{
		Send(WsServiceType.ACCEPT_CHALLENGE, new object[] { inChallengeID, inScore }, inCallback, inUserData);
	}

	public static void RejectChallenge(int inChallengeID, int inScore, WsServiceEventHandler inCallback, object inUserData)
	{
		Send(WsServiceType.REJECT_CHALLENGE, new object[] { inChallengeID, inScore }, inCallback, inUserData);
	}

	public static void SaveMessage(int inUserMessageQueueID, bool inIsNew, bool inIsDeleted, WsServiceEventHandler inCallback, object inUserData)
	{
		Send(WsServiceType.SAVE_MESSAGE, new object[] { inUserMessageQueueID, inIsNew, inIsDeleted }, inCallback, inUserData);
	}

	/// <summary>
	/// The one place a call leaves the client. With no network the call fails as unreachable; the
	/// server stand-in that answers the rest comes with the next issue.
	/// </summary>
	private static void Send(WsServiceType inType, object[] inArgs, WsServiceEventHandler inCallback, object inUserData)
	{
		if (Application.internetReachability == NetworkReachability.NotReachable)
		{
			UtDebug.Log("WsWebService " + inType + ": server unreachable");
			Answer(inType, WsServiceEvent.ERROR, null, inCallback, inUserData);
			return;
		}

		throw new NotImplementedException("server stand-in: next issue");
	}

	/// <summary>
	/// Calls the handler back a frame later.
	/// </summary>
	private static void Answer(WsServiceType inType, WsServiceEvent inEvent, object inObject, WsServiceEventHandler inCallback, object inUserData)
	{
		if (mDispatcher == null)
		{
			GameObject go = new GameObject("WsWebService");
			UnityEngine.Object.DontDestroyOnLoad(go);
			mDispatcher = go.AddComponent<WsServiceDispatcher>();
		}
		mDispatcher.StartCoroutine(mDispatcher.Deliver(inType, inEvent, inObject, inCallback, inUserData));
	}

	private class WsServiceDispatcher : MonoBehaviour
	{
		public IEnumerator Deliver(WsServiceType inType, WsServiceEvent inEvent, object inObject, WsServiceEventHandler inCallback, object inUserData)
		{
			yield return null;

			if (inCallback != null)
			{
				inCallback(inType, inEvent, 1.0f, inObject, inUserData);
			}
		}
	}
}
