/// <summary>
/// The logged-in child's user info, as GetUserInfoByApiToken reports it. pInstance is null until a
/// child has logged in.
/// </summary>
public class UserInfo
{
	public string UserID;
	public bool MultiplayerEnabled;
	public bool OpenChatEnabled;

	private static UserInfo mInstance = null;
	private static bool mIsReady = false;
	private static string mDisplayName = string.Empty;
	private static int mDisplayNameID = -1;

	public static UserInfo pInstance
	{
		get { return mInstance; }
	}

	public static bool pIsReady
	{
		get { return mIsReady; }
	}

	public static string pDisplayName
	{
		get { return mDisplayName; }
		set { mDisplayName = value; }
	}

	/// <summary>
	/// -1 until the avatar's display name is known.
	/// </summary>
	public static int pDisplayNameID
	{
		get { return mDisplayNameID; }
		set { mDisplayNameID = value; }
	}

	public static bool pOpenChat
	{
		get { return mInstance != null && mInstance.OpenChatEnabled; }
	}

	/// <summary>
	/// Forgets the current user info; the answer of the next GetUserInfoByApiToken sets it again.
	/// </summary>
	public static void Destroy()
	{
		mInstance = null;
		mIsReady = false;
	}

	public static void WsGetEventHandler(WsServiceType inType, WsServiceEvent inEvent, float inProgress, object inObject, object inUserData)
	{
		switch (inEvent)
		{
			case WsServiceEvent.COMPLETE:
				mInstance = (UserInfo)inObject;
				mIsReady = true;
				break;

			case WsServiceEvent.ERROR:
				UtDebug.LogError("UserInfo: getting the user info failed");
				break;
		}
	}
}
