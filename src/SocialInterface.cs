/*
 * Enumerations for social features, plus the delegate types used as callbacks for messages, friend
 * selection, sync results, leaderboard closing and gift-message removal.
 */
using System.Collections.Generic;
using UnityEngine;

public enum SocialInterfaceType
{
	NONE = 0,
	PROFILE,
	MESSAGEBOARD,
	BUDDYLIST,
	STORE
}
public enum FlashType
{
	/// <summary>
	/// NONE is -1, so a default-initialized FlashType field holds MUTTCARE, not NONE.
	/// </summary>
	NONE = -1,
	MUTTCARE = 0,
	ACHIEVEMENT,
	BUDDYREQ,
	NEWMAIL,
	NOTIFICATION,
	RANK
}
public delegate void OnUserMessagesReceived();
public delegate void OnFriendsSelectionDone(List<string> friendsList);
public delegate void OnFriendsSelectionClose();
public delegate void OnSyncComplete(bool success);
public delegate void OnLeaderBoardClose();
public delegate void RemoveGiftMessageEvent(MessageInfo info);
