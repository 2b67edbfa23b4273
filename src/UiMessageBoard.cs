using UnityEngine;

/// <summary>
/// The message board screen. pInstance is null while no board is open. It shows the board of the
/// open profile's user (or the player's own): rows ("MessageTemplate") in its UiMessageThreadMenu,
/// the tabs of its UiMessageBoardTabMenu (All: every message; Chat: the player's own), a post box
/// ("EditPost", "BtnPost"; without open chat, the phrase picked in its UiUserStatusPost pPostUI, whose
/// own "PostBtn" is hidden) and, for the selected message, a reply ("BtnReply" posts the box's text
/// as a reply to it). "BtnClose" closes it and reports "OnMessageBoardClose" to the callback object.
/// </summary>
public class UiMessageBoard : UiInterface
{
	public const string BOARD_RESOURCE_NAME = "RS_DATA/PfUiMessageBoard.unity3d/PfUiMessageBoard";

	public static UiMessageBoard pInstance { get; private set; }
	public static string pUserID { get; private set; }

	public UiUserStatusPost pPostUI { get; private set; }
	public bool pFakeMessageBoard { get; private set; }

	private static GameObject mCallBackObject;

	private MessageListInstance mList;
	private CombinedMessageType mType = CombinedMessageType.All;
	private UiMenu mThreadMenu;

	public override void Awake()
	{
		base.Awake();
		pInstance = this;
		pPostUI = GetComponentInChildren<UiUserStatusPost>();
		mThreadMenu = GetComponentInChildren<UiMessageThreadMenu>();
	}

	public override void OnDestroy()
	{
		base.OnDestroy();
		if (pInstance == this)
		{
			pInstance = null;
		}
	}

	public static void ShowBoard()
	{
		pUserID = (UiProfile.pInstance != null) ? UiProfile.pInstance.pUserID : UserInfo.pInstance.UserID;
		RsResourceManager.InstantiateFromBundle(BOARD_RESOURCE_NAME);
	}

	public static void SetCallBackObject(GameObject callBackObject)
	{
		mCallBackObject = callBackObject;
	}

	/// <summary>
	/// Sends a message to the callback object (the social scene), if one is set.
	/// </summary>
	public static void SendToCallBackObject(string inMessage)
	{
		if (mCallBackObject != null)
		{
			mCallBackObject.SendMessage(inMessage, SendMessageOptions.DontRequireReceiver);
		}
	}

	/// <summary>
	/// Without open chat the box for free text is hidden and the post box (pPostUI) offers its phrases.
	/// </summary>
	public override void Start()
	{
		base.Start();
		FindItem("EditPost").SetVisibility(UserInfo.pOpenChat);
		if (!UserInfo.pOpenChat)
		{
			ShowPostUI();
		}
		Reload();
	}

	private void Reload()
	{
		mList = MessageListInstance.Load(pUserID, "MBOnlineProfile", Fill);
	}

	private void Fill()
	{
		mThreadMenu.ClearItems();
		if (mList.pInstance == null)
		{
			return;
		}
		foreach (Message message in mList.pInstance.Messages)
		{
			if (mType == CombinedMessageType.Chat && message.Creator != UserInfo.pInstance.UserID)
			{
				continue;
			}
			UiItem row = mThreadMenu.DuplicateItem(FindItem("MessageTemplate"));
			row.SetVisibility(true);
			row.SetText((message.MessageLevel == MessageLevel.PHRASE) ? pPostUI.GetPhrase(message.Content) : message.Content);
			MessageUserData data = new MessageUserData();
			data._Data = message;
			row.SetUserData(data);
		}
		mThreadMenu.SetTopItemIdx(0);
	}

	public void ProcessMessageType(CombinedMessageType type)
	{
		mType = type;
		Fill();
	}

	public void ProcessMessageType(CombinedMessageType type, int messageSubType)
	{
		ProcessMessageType(type);
	}

	/// <summary>
	/// While set, the board is shown for a tutorial: posts go nowhere.
	/// </summary>
	public void FakeMessageBoard(bool fake)
	{
		pFakeMessageBoard = fake;
	}

	public void ShowPostUI()
	{
		pPostUI.SetVisibility(true);
		pPostUI.OnOpenUI();
	}

	public override void ProcessClicked(UiItem item)
	{
		base.ProcessClicked(item);
		string text = UserInfo.pOpenChat ? FindItem("EditPost").GetText().Trim() : PickedPhraseID();
		MessageLevel level = UserInfo.pOpenChat ? MessageLevel.NORMAL : MessageLevel.PHRASE;
		switch (item.GetName())
		{
			case "BtnPost":
			case "BtnReply":
				if (LoginManager.pInstance._IsPlayAsGuestChecked)
				{
					UiProfile.pInstance.ShowBecomeAMemberMessage();
					break;
				}
				UiItem selected = mThreadMenu.GetSelectedItem();
				string tag = pUserID;
				if (item.GetName() == "BtnReply")
				{
					if (selected == null)
					{
						break;
					}
					tag = "rtm=" + ((MessageUserData)selected.GetUserData())._Data.MessageID;
				}
				if (text.Length > 0 && !pFakeMessageBoard)
				{
					FindItem("EditPost").SetText(string.Empty);
					pPostUI.OnOpenUI();
					WsWebService.PostNewMessageToList(text, (int)level, 1, tag, delegate { Reload(); }, null);
				}
				break;
			case "BtnClose":
				Close();
				break;
		}
	}

	/// <summary>
	/// The ID of the phrase picked in the post box (empty while none is).
	/// </summary>
	private string PickedPhraseID()
	{
		MessagePhrase phrase = System.Array.Find(pPostUI.mPhraseList.Phrases, p => p.Text == pPostUI.GetPhrase());
		return (phrase != null) ? phrase.ID.ToString() : string.Empty;
	}

	public void Close()
	{
		Destroy(gameObject);
		SendToCallBackObject("OnMessageBoardClose");
	}
}
