using System.Collections.Generic;

public delegate void MessageListReadyEventHandler();

/// <summary>
/// The message list (board) of one user, loaded from the server.
/// </summary>
public class MessageListInstance
{
	public List<CombinedListMessage> mCombinedMessages = null;

	private string mUserID;
	private string mListName;
	private MessageListReadyEventHandler mCallback;

	public Conversation pInstance { get; private set; }
	public bool pIsReady { get; private set; }

	private MessageListInstance(string userID, string listName, MessageListReadyEventHandler callback)
	{
		mUserID = userID;
		mListName = listName;
		mCallback = callback;
	}

	/// <summary>
	/// Starts loading the list of userID: its board (pInstance) and, for the player's own list, the
	/// combined entries. With no user (nobody logged in) there is no list: the instance stays not
	/// ready and the callback is not called. Offline the load fails: the callback is called with
	/// no entries (mCombinedMessages null).
	/// </summary>
	public static MessageListInstance Load(string userID, string listName, MessageListReadyEventHandler callback)
	{
		MessageListInstance instance = new MessageListInstance(userID, listName, callback);
		if (string.IsNullOrEmpty(userID))
		{
			return instance;
		}
		WsWebService.GetMessageBoard(userID, instance.ServiceEventHandler, null);
		return instance;
	}

	public void Unload()
	{
		mCallback = null;
	}

	private void ServiceEventHandler(WsServiceType inType, WsServiceEvent inEvent, float inProgress, object inObject, object inUserData)
	{
		if (inEvent == WsServiceEvent.COMPLETE && inType == WsServiceType.GET_MESSAGE_LIST)
		{
			pInstance = (Conversation)inObject ?? new Conversation();
			if (pInstance.Messages == null)
			{
				pInstance.Messages = new Message[0];
			}
			WsWebService.GetCombinedListMessage(mUserID, ServiceEventHandler, null);
			return;
		}
		if (inEvent == WsServiceEvent.COMPLETE)
		{
			mCombinedMessages = new List<CombinedListMessage>((CombinedListMessage[])inObject ?? new CombinedListMessage[0]);
			pIsReady = true;
		}
		else
		{
			UtDebug.LogWarning("MessageListInstance: loading " + mListName + " of " + mUserID + " failed");
		}
		if (mCallback != null)
		{
			mCallback();
		}
	}
}
