using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Checks the server for messages waiting for the user (challenges, global notices) and shows them.
/// </summary>
public class WsUserMessage : MonoBehaviour
{
	public enum Type
	{
		GLOBAL,
		CHALLENGE
	}

	private static WsUserMessage mInstance = null;

	public static WsUserMessage pInstance
	{
		get { return mInstance; }
	}

	/// <summary>
	/// While set, message pop-ups hold their expiry countdown.
	/// </summary>
	public static bool pPauseMessages
	{
		get;
		set;
	}

	void Awake()
	{
		mInstance = this;
	}

	/// <summary>Queue type of a buddy request (the server's).</summary>
	public const int BUDDY_REQUEST = (int)MessageOnlineType.eBuddiesRequestedMe;

	public LocaleString _BuddyInviteText = new LocaleString(" wants to be your friend.");

	private Dictionary<UiBuddyInvite, MessageInfo> mInvites = new Dictionary<UiBuddyInvite, MessageInfo>();

	/// <summary>
	/// The checker is switched on with its scene (the social scene turns it on in Start).
	/// </summary>
	void Start()
	{
		ReCheckUserMessage();
	}

	/// <summary>
	/// Asks the server for the user's new messages and shows each as its pop-up: a buddy request as
	/// UiBuddyInvite, a message carrying an [ItemID] tag as UiGiftMessage, any other with a [Message]
	/// tag as UiAchievementAlert. A shown message is marked read. With nobody logged in there is nothing to check.
	/// </summary>
	public void ReCheckUserMessage()
	{
		if (UserInfo.pInstance == null || string.IsNullOrEmpty(UserInfo.pInstance.UserID))
		{
			return;
		}
		WsWebService.GetUserMessageQueue(false, ServiceEventHandler, null);
	}

	private void ServiceEventHandler(WsServiceType inType, WsServiceEvent inEvent, float inProgress, object inObject, object inUserData)
	{
		if (inEvent != WsServiceEvent.COMPLETE)
		{
			return;
		}
		if (inType == WsServiceType.GET_USER_MESSAGE_QUEUE && inObject != null)
		{
			foreach (MessageInfo info in (MessageInfo[])inObject)
			{
				ShowMessage(info);
			}
		}
		else if (inType == WsServiceType.GET_DISPLAY_NAME_BY_USER_ID)
		{
			((UiBuddyInvite)inUserData).SetText((string)inObject + StringTable.GetStringData(_BuddyInviteText._ID, _BuddyInviteText._Text));
		}
		else if (inType == WsServiceType.APPROVE_BUDDY || inType == WsServiceType.REJECT_BUDDY)
		{
			// An open buddy list loads the list afresh and shows it.
			if (UiBuddyList.pInstance != null)
			{
				UiBuddyList.pInstance.Refresh();
			}
			else
			{
				BuddyList.ReInit();
			}
		}
	}

	private void ShowMessage(MessageInfo info)
	{
		Dictionary<string, string> tags = TaggedMessageHelper.Match(info.Data);
		string text;
		tags.TryGetValue("Message", out text);
		if (info.MessageTypeID == BUDDY_REQUEST)
		{
			UiBuddyInvite invite = Open<UiBuddyInvite>("PfUiBuddyInvite");
			invite._MessageObject = gameObject;
			mInvites[invite] = info;
			WsWebService.GetDisplayNameByUserID(info.FromUserID, ServiceEventHandler, invite);
		}
		else if (tags.ContainsKey("ItemID"))
		{
			Open<UiGiftMessage>("PfUiGiftMessage").DisplayGift(text ?? string.Empty, info, null, null);
		}
		else if (text != null)
		{
			UiAchievementAlert alert = Open<UiAchievementAlert>("PfUiAchievementAlert");
			alert._MessageObject = gameObject;
			alert._MessageInfo = info;
			alert.SetText(text);
		}
		else
		{
			return;
		}
		WsWebService.SaveMessage(info.UserMessageQueueID.Value, false, false, null, null);
	}

	private static T Open<T>(string inResName) where T : UiInterface
	{
		GameObject go = (GameObject)Instantiate(RsResourceManager.LoadAssetFromResources(inResName));
		return go.GetComponent<T>();
	}

	public void OnInvitationAccept(UiBuddyInvite invite)
	{
		WsWebService.ApproveBuddy(mInvites[invite].FromUserID, ServiceEventHandler, null);
		OnInvitationClose(invite);
	}

	public void OnInvitationReject(UiBuddyInvite invite)
	{
		WsWebService.RejectBuddy(mInvites[invite].FromUserID, ServiceEventHandler, null);
		OnInvitationClose(invite);
	}

	/// <summary>
	/// Closed or expired: the request stays in the buddy list's requests.
	/// </summary>
	public void OnInvitationClose(UiBuddyInvite invite)
	{
		mInvites.Remove(invite);
		Destroy(invite.gameObject);
	}
}
