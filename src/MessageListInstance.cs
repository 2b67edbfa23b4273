using System;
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
	/// Starts loading the list of userID. With no user (nobody logged in) there is no list: the
	/// instance stays not ready and the callback is not called.
	/// </summary>
	public static MessageListInstance Load(string userID, string listName, MessageListReadyEventHandler callback)
	{
		MessageListInstance instance = new MessageListInstance(userID, listName, callback);
		if (string.IsNullOrEmpty(userID))
		{
			return instance;
		}
		throw new NotImplementedException();
	}

	public void Unload()
	{
		throw new NotImplementedException();
	}
}
