using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The buddy list screen (opened from a bundle in the social scene). pInstance is null while no
/// buddy list is open. Its pages are the menus on its child objects: buddies online and offline
/// (UiBuddyListMenu "OnlineMenu" / "OfflineMenu"), requests to the player (UiBuddyListReqMenu; rows
/// with "BtnAccept" / "BtnReject"), the player's pending requests (UiBuddyListPendingReqMenu) and
/// random players (UiBuddyListRandom; rows with "BtnAdd"). Rows are copies of "BuddyTemplate" named
/// after the user. "BtnClose" closes it and reports "OnMessageBoardClose" to the message board's
/// callback object (the social scene).
/// </summary>
public class UiBuddyList : UiInterface
{
	public int _RandomCount = 10;

	public static UiBuddyList pInstance { get; private set; }

	public BuddyListPage pCurrenPage { get; private set; }

	private Dictionary<BuddyListPage, UiMenu> mPages = new Dictionary<BuddyListPage, UiMenu>();
	private Buddy[] mRandom;
	private bool mLoading;

	public override void Awake()
	{
		base.Awake();
		pInstance = this;
	}

	public override void OnDestroy()
	{
		base.OnDestroy();
		if (pInstance == this)
		{
			pInstance = null;
		}
	}

	public static void ShowBuddyList(string resourceName)
	{
		RsResourceManager.InstantiateFromBundle(resourceName);
	}

	public override void Start()
	{
		base.Start();
		mPages[BuddyListPage.LIST_ONLINE] = transform.Find("OnlineMenu").GetComponent<UiBuddyListMenu>();
		mPages[BuddyListPage.LIST_OFFLINE] = transform.Find("OfflineMenu").GetComponent<UiBuddyListMenu>();
		mPages[BuddyListPage.LIST_REQUEST] = GetComponentInChildren<UiBuddyListReqMenu>();
		mPages[BuddyListPage.LIST_PENDING_REQ] = GetComponentInChildren<UiBuddyListPendingReqMenu>();
		mPages[BuddyListPage.LIST_RANDOM] = GetComponentInChildren<UiBuddyListRandom>();
		Refresh();
	}

	/// <summary>
	/// Loads the buddy list, requests and random players afresh; Update fills the pages when they are in.
	/// </summary>
	public void Refresh()
	{
		mLoading = true;
		mRandom = null;
		BuddyList.ReInit();
		WsWebService.GetRandomUsers(_RandomCount, ServiceEventHandler, null);
	}

	public override void Update()
	{
		base.Update();
		if (mLoading && BuddyList.pIsReady && mRandom != null)
		{
			mLoading = false;
			Fill();
			ShowPage(pCurrenPage);
		}
	}

	private void Fill()
	{
		foreach (UiMenu menu in mPages.Values)
		{
			menu.ClearItems();
		}
		foreach (Buddy buddy in BuddyList.pList)
		{
			if (buddy.Status == BuddyStatus.ACCEPTED)
			{
				AddRow(buddy.Online ? BuddyListPage.LIST_ONLINE : BuddyListPage.LIST_OFFLINE, buddy.UserID, buddy.DisplayName);
			}
			else if (buddy.Status == BuddyStatus.APPROVING)
			{
				AddRow(BuddyListPage.LIST_PENDING_REQ, buddy.UserID, buddy.DisplayName);
			}
		}
		foreach (MessageInfo message in BuddyList.pMessageList)
		{
			if (message.MessageTypeID == (int)MessageOnlineType.eBuddiesRequestedMe && mPages[BuddyListPage.LIST_REQUEST].FindItem(message.FromUserID) == null)
			{
				AddRow(BuddyListPage.LIST_REQUEST, message.FromUserID, string.Empty);
				WsWebService.GetDisplayNameByUserID(message.FromUserID, ServiceEventHandler, message.FromUserID);
			}
		}
		foreach (Buddy buddy in mRandom)
		{
			AddRow(BuddyListPage.LIST_RANDOM, buddy.UserID, buddy.DisplayName);
		}
		foreach (UiMenu menu in mPages.Values)
		{
			menu.SetTopItemIdx(0);
		}
	}

	private void AddRow(BuddyListPage inPage, string inUserID, string inName)
	{
		UiItem row = mPages[inPage].DuplicateItem(FindItem("BuddyTemplate"));
		row.SetName(inUserID);
		row.SetText(inName);
		row.SetVisibility(true);
		BuddyData data = new BuddyData();
		data._UserID = inUserID;
		row.SetUserData(data);
		foreach (string button in new[] { "BtnAccept", "BtnReject", "BtnAdd" })
		{
			UiItem child = row.FindChildItem(button);
			if (child != null)
			{
				child.SetVisibility(button == "BtnAdd" ? inPage == BuddyListPage.LIST_RANDOM : inPage == BuddyListPage.LIST_REQUEST);
			}
		}
	}

	private void ShowPage(BuddyListPage inPage)
	{
		pCurrenPage = inPage;
		foreach (KeyValuePair<BuddyListPage, UiMenu> page in mPages)
		{
			page.Value.SetVisibility(page.Key == inPage);
		}
	}

	public override void ProcessClicked(UiItem item)
	{
		base.ProcessClicked(item);
		string userID = (item.GetParentItem() != null) ? item.GetParentItem().GetName() : null;
		switch (item.GetName())
		{
			case "BtnOnline": ShowPage(BuddyListPage.LIST_ONLINE); break;
			case "BtnOffline": ShowPage(BuddyListPage.LIST_OFFLINE); break;
			case "BtnRequests": ShowPage(BuddyListPage.LIST_REQUEST); break;
			case "BtnPending": ShowPage(BuddyListPage.LIST_PENDING_REQ); break;
			case "BtnRandom": ShowPage(BuddyListPage.LIST_RANDOM); break;
			case "BtnAccept": WsWebService.ApproveBuddy(userID, ServiceEventHandler, null); break;
			case "BtnReject": WsWebService.RejectBuddy(userID, ServiceEventHandler, null); break;
			case "BtnAdd": WsWebService.AddBuddy(userID, ServiceEventHandler, null); break;
			case "BtnClose":
				Destroy(gameObject);
				UiMessageBoard.SendToCallBackObject("OnMessageBoardClose");
				break;
		}
	}

	private void ServiceEventHandler(WsServiceType inType, WsServiceEvent inEvent, float inProgress, object inObject, object inUserData)
	{
		if (inEvent != WsServiceEvent.COMPLETE)
		{
			UtDebug.LogWarning("UiBuddyList: " + inType + " failed");
			if (inType == WsServiceType.GET_RANDOM_USERS)
			{
				mRandom = new Buddy[0];
			}
			return;
		}
		switch (inType)
		{
			case WsServiceType.GET_RANDOM_USERS:
				mRandom = (Buddy[])inObject ?? new Buddy[0];
				break;
			case WsServiceType.GET_DISPLAY_NAME_BY_USER_ID:
				UiItem row = mPages[BuddyListPage.LIST_REQUEST].FindItem((string)inUserData);
				if (row != null)
				{
					row.SetText((string)inObject);
				}
				break;
			default:
				UtDebug.Log("UiBuddyList: " + inType + " -> " + inObject);
				Refresh();
				break;
		}
	}

	/// <summary>
	/// Shows that a challenge waits: the list's "BtnChallenges" item (where the screen has one: the
	/// hidden lists of the title and the hub) is highlighted (no art: its selected state).
	/// </summary>
	public void FlashChallengeButton()
	{
		UiItem button = FindItem("BtnChallenges");
		if (button != null)
		{
			button.SetState(UiItemState.SELECTED, true);
		}
	}
}
