/*
 * Holds one user's status conversation, fetched from a web service, and passes the results of
 * posting a new status to a caller's callback. LoadUserStatus creates the object and starts the
 * asynchronous fetch. WsEventHandler takes every service reply: it stores the fetched Conversation
 * and pushes its messages to UiProfileStatus, or turns a post reply into a result for the stored
 * PostEventHandler. Status and MessageID read the first message and fall back to an empty string
 * or 0, while Messages needs the data already loaded. Only one post callback is kept, so a later
 * SetStatus replaces an earlier one's handler.
 */
using UnityEngine;

//============================================================
public class UserStatus 
{
    private const string MESSAGE_EXTENSION = "che";
    private const string POST_MESSAGE_LIST = "SML";
    private const string REPLY_MESSAGE_LIST = "SMR";
    private const string MESSAGE_SUCCESS = "SMA";
    private const string MESSAGE_FAILURE = "SMF";
    private const string MESSAGE_BLOCKED = "BLOCKED";
    private const string MESSAGE_ERROR = "ERROR";
    private const string RESPONSE_USER_CHAT_BANNED = "CB";
    private const string RESPONSE_CHAT_MESSAGE_BLOCKED = "MB";
    private const string RESPONSE_CHAT_NOT_ALLOWED = "NC";
    private const string TOKEN_MESSAGE_API_KEY = "key";
    private const string TOKEN_MESSAGE_API_TOKEN = "tkn";
    private const string TOKEN_MESSAGE_CONTENT = "cnt";
    private const string TOKEN_MESSAGE_LEVEL = "lvl";
    private const string TOKEN_MESSAGE_DISPLAY_ATTRIBUTE = "att";
    private const string TOKEN_MESSAGE_TARGET = "tgt";
    private const string TOKEN_MESSAGE_TARGET_LIST = "tlt";
    private const string TOKEN_MESSAGE_REPLY_TO = "rtm";

	private string mUserID = string.Empty;
	
	//to avoid multiple events, just only store the events at the time we 
	//POST a new message to the server
    private PostEventHandler mPostEventHandler = null;

    /// <summary>
    /// Null until the first completed fetch that returns data; pIsReady reports exactly that.
    /// </summary>
    private Conversation mStatusData = null;

    #region Properties

    public string ID
    {
        get { return mUserID; }
    }
    
    public string Status
    {
        get 
        {
            Message message = GetStatusMessage(0);
            if (message != null)
                return message.Content; //most recent status
            return string.Empty;
        }
    }
    
    public int MessageID
    {
        get 
        {
            Message message = GetStatusMessage( 0);
             if( message != null)
                return (int)message.MessageID;
            return 0;
        }
    }

    /// <summary>
    /// Unlike Status, this reads mStatusData directly, so pIsReady must be true before using it.
    /// </summary>
    public Message[] Messages
    {
        get { return mStatusData.Messages; }
    }

    public bool pIsReady { get { return mStatusData != null; } }

    #endregion

    public void Unload()
    {
    }

    private void AddHandlers()
    {
    }

    /// <summary>
    /// Returns the i-th message, or null when the data, its message array or that index is absent.
    /// </summary>
    public Message GetStatusMessage(int i)
    {
        if( mStatusData != null)
            if( mStatusData.Messages != null)
                if( mStatusData.Messages.Length > i)
                    return mStatusData.Messages[i];
        return null;
    }

    /// <summary>
    /// Dispatches on service type: the status fetch, a plain post, and a pre-filtered post. A
    /// failed post reports ErrorID 1. For a pre-filtered post, ErrorID 2 means the server's
    /// filtered text differs from the original; e.g. "hi there" returned as "hi ****" gives 2.
    /// </summary>
    public void WsEventHandler(WsServiceType inType, WsServiceEvent inEvent, float inProgress, object inObject, object inUserData)
	{
        if (inType == WsServiceType.GET_STATUS_CONVERSATION)
        {
            if (inEvent == WsServiceEvent.COMPLETE)
            {
                // A completed fetch with no data clears the UI list but keeps any earlier
                // mStatusData.
                if (inObject != null)
                {
                    mStatusData = (Conversation) inObject;
                    UiProfileStatus.pInstance.SetMessages(mStatusData.Messages);
                }
                else
                {
                    UiProfileStatus.pInstance.ClearMessages();
                }

            }
        }
        else if (inType == WsServiceType.NOTIFY_USERS)
        {
            if (inEvent == WsServiceEvent.COMPLETE)
            {
                // A null inObject casts to null and reaches the callback as null.
                MessageBoardPostResult item = (MessageBoardPostResult)inObject;

                if (mPostEventHandler != null)
                {
                    mPostEventHandler(item);
                }
            }
            else if (inEvent == WsServiceEvent.ERROR)
            {
                MessageBoardPostResult postResult = new MessageBoardPostResult();
                postResult.ErrorID = 1;

                if (mPostEventHandler != null)
                {
                    mPostEventHandler(postResult);
                }
            }
        }
        else if (inType == WsServiceType.NOTIFY_USERS_RESPONSE_PRE_FILTERED)
        {
            if (inEvent == WsServiceEvent.COMPLETE)
            {
                RMFMessageBoardPostResult postResult = new RMFMessageBoardPostResult();
                // Without a reply object, a new default result goes through the comparison and on
                // to the callback.
                if (inObject != null)
                {
                    postResult = (RMFMessageBoardPostResult)inObject;
                }

                if (postResult.originalMessage != postResult.filteredMessage)
                    postResult.ErrorID = 2;

                if (mPostEventHandler != null)
                {
                    mPostEventHandler(postResult);
                }
            }
            else if (inEvent == WsServiceEvent.ERROR)
            {
                RMFMessageBoardPostResult postResult = new RMFMessageBoardPostResult();
                postResult.ErrorID = 1;

                if (mPostEventHandler != null)
                {
                    mPostEventHandler(postResult);
                }
            }
        }
    }


	private void Init(string uid)
	{
		mUserID = uid;
        // The fetch is asynchronous. pIsReady stays false until the GET_STATUS_CONVERSATION
        // completion sets mStatusData.
        WsWebService.GetStatusConversation(uid, WsEventHandler, null);
        AddHandlers();
    }

	/// <summary>
	/// The returned object is not ready yet; pIsReady turns true only when the fetch completes with
	/// data.
	/// </summary>
	public static UserStatus LoadUserStatus(string uid)
	{
		UserStatus retval = new UserStatus();
        retval.Init(uid);
        return retval;
	}

    public void SetStatus(string userID, string message, MessageLevel level, PostEventHandler callback)
    {
        // Replaces any earlier callback, so replies to an earlier post that is still pending also
        // go to this one.
        mPostEventHandler = callback;
        AddHandlers();
        WsWebService.PostNewMessageToList(message, (int)level, 2, string.Empty, WsEventHandler, null);

    }

    public void ReplyStatus(string userID, string message, MessageLevel level,int msgId, PostEventHandler callback)
    {
        mPostEventHandler = callback;
        AddHandlers();

        MessageBoardPostResult item = new MessageBoardPostResult();
        item.ErrorID = 1;

        if (mPostEventHandler != null)
        {
            mPostEventHandler(item);
        }
    }
}
