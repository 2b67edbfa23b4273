/*
 * Opening a profile runs in two halves. ShowProfile saves the user ID, callback object and a
 * profile load that has already started in static fields, then creates the screen from its bundle.
 * Start then hides the panels and sends them the user ID. Update polls the loading UserProfile
 * each frame until it has failed or is ready. When it is ready, Update fills the items, broadcasts
 * the data to the panels and, on the player's own profile, asks for the message queue to fill the
 * gifts panel.
 */
using UnityEngine;

/// <summary>
/// The profile screen (opened from bundles in the social scene). pInstance is null while no
/// profile is open. _ProfileToReg asks the title screen to open registration on return.
/// Its panels are the interfaces on its child objects: they get "OnOpenUI" (user ID), "EnableEdit"
/// (own profile), "ProfileDataReady" (the UserProfile) and "OnSetVisibility" as the dashboard's do.
/// Items: "txtName", "BtnAddBuddy", "BtnBlock", "BtnMessageBoard", "BtnClose". Closing reports
/// "OnProfileClose" to the callback object.
/// </summary>
public class UiProfile : UiInterface
{
	public const string PROFILE_RESOURCE_NAME = "RS_DATA/PfUiProfile.unity3d/PfUiProfile";

	public static bool _ProfileToReg = false;

	public LocaleString _BecomeAMemberText = new LocaleString("Become a member to post messages.");

	public static UiProfile pInstance { get; private set; }

	/// <summary>
	/// These fields are static because ShowProfile sets them before the screen instance exists; the
	/// new instance reads them in Start and Update.
	/// </summary>
	private static string mUserID;
	private static GameObject mCallBackObject;
	private static UserProfile mProfile;

	/// <summary>
	/// Stays true until Update has seen the profile either fail or become ready; after that Update
	/// does nothing.
	/// </summary>
	private bool mLoading = true;
	private GameObject mUiGenericDB;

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

	public string pUserID
	{
		get { return mUserID; }
	}

	public static void ShowProfile(string userID)
	{
		// Reuses the callback object stored most recently, whether by SetCallBackObject or by an
		// earlier ShowProfile.
		ShowProfile(userID, mCallBackObject, null);
	}

	public static void ShowProfile(string userID, GameObject callBackObject)
	{
		ShowProfile(userID, callBackObject, null);
	}

	public static void ShowProfile(string userID, GameObject callBackObject, UiItem sourceItem)
	{
		if (pInstance != null)
		{
			// OnDestroy clears pInstance only while it still points at the screen being destroyed,
			// so a newer screen that has already set pInstance keeps it.
			Destroy(pInstance.gameObject);
		}
		mUserID = userID;
		mCallBackObject = callBackObject;
		mProfile = UserProfile.LoadUserProfile(userID);
		RsResourceManager.InstantiateFromBundle(PROFILE_RESOURCE_NAME);
	}

	public static void SetCallBackObject(GameObject callBackObject)
	{
		mCallBackObject = callBackObject;
	}

	public override void Start()
	{
		base.Start();
		Disable();
		BroadcastMessage("OnSetVisibility", false, SendMessageOptions.DontRequireReceiver);
		BroadcastMessage("OnOpenUI", mUserID, SendMessageOptions.DontRequireReceiver);
	}

	public override void Update()
	{
		base.Update();
		if (!mLoading)
		{
			return;
		}
		// The error flag is checked first, so a load that has failed closes the screen instead of
		// waiting forever for pIsReady.
		if (mProfile.pIsError)
		{
			mLoading = false;
			UtDebug.LogError("UiProfile: can't load the profile of " + mUserID);
			CloseUI();
		}
		else if (mProfile.pIsReady)
		{
			mLoading = false;
			Enable();
			bool own = (UserInfo.pInstance != null && mUserID == UserInfo.pInstance.UserID);
			FindItem("txtName").SetText(mProfile.GetDisplayName());
			// For another user, the button shows while the buddy list isn't ready or doesn't
			// contain them. For example, if the list is ready and they are already a buddy, the
			// button is hidden.
			FindItem("BtnAddBuddy").SetVisibility(!own && (!BuddyList.pIsReady || BuddyList.pInstance.GetBuddy(mUserID) == null));
			FindItem("BtnBlock").SetVisibility(!own);
			BroadcastMessage("EnableEdit", own, SendMessageOptions.DontRequireReceiver);
			BroadcastMessage("ProfileDataReady", mProfile, SendMessageOptions.DontRequireReceiver);
			BroadcastMessage("OnSetVisibility", true, SendMessageOptions.DontRequireReceiver);
			// The gifts panel lists the gifts among the player's own messages (nobody else's are readable).
			UiProfileGiftsMenu gifts = GetComponentInChildren<UiProfileGiftsMenu>();
			if (own && gifts != null)
			{
				WsWebService.GetUserMessageQueue(true, GiftsEventHandler, gifts);
			}
			SendToCallBackObject("OnProfileLoaded");
		}
	}

	public override void ProcessClicked(UiItem item)
	{
		base.ProcessClicked(item);
		switch (item.GetName())
		{
			case "BtnClose":
				CloseUI();
				break;
			case "BtnAddBuddy":
				// Hidden at once, so the button isn't offered again while the request runs.
				item.SetVisibility(false);
				WsWebService.AddBuddy(mUserID, ServiceEventHandler, null);
				break;
			case "BtnBlock":
				item.SetVisibility(false);
				WsWebService.BlockBuddy(mUserID, ServiceEventHandler, null);
				break;
			case "BtnMessageBoard":
				UiMessageBoard.ShowBoard();
				break;
		}
	}

	private void ServiceEventHandler(WsServiceType inType, WsServiceEvent inEvent, float inProgress, object inObject, object inUserData)
	{
		UtDebug.Log("UiProfile: " + inType + " " + inEvent + " " + inObject);
		// BuddyList.ReInit runs for every event the service reports, including errors.
		BuddyList.ReInit();
	}

	private void GiftsEventHandler(WsServiceType inType, WsServiceEvent inEvent, float inProgress, object inObject, object inUserData)
	{
		UiProfileGiftsMenu gifts = (UiProfileGiftsMenu)inUserData;
		// Anything but a completed answer with data leaves the gifts panel as it was.
		if (inEvent != WsServiceEvent.COMPLETE || inObject == null || gifts == null)
		{
			return;
		}
		gifts.ClearItems();
		foreach (MessageInfo info in (MessageInfo[])inObject)
		{
			// Only messages whose tagged data carries an ItemID become gift rows.
			if (TaggedMessageHelper.Match(info.Data).ContainsKey("ItemID"))
			{
				UiItem row = gifts.DuplicateItem(FindItem("GiftTemplate"));
				row.SetVisibility(true);
				row.SetUserData(new UiMessageInfoUserData { _MessageInfo = info, _Item = row });
			}
		}
		gifts.LoadItemsInView();
	}

	public void CloseUI()
	{
		// The panels hear OnCloseUI before the screen is destroyed, and the callback object is
		// told only afterwards.
		BroadcastMessage("OnCloseUI", SendMessageOptions.DontRequireReceiver);
		Destroy(gameObject);
		SendToCallBackObject("OnProfileClose");
	}

	private static void SendToCallBackObject(string inMessage)
	{
		if (mCallBackObject != null)
		{
			mCallBackObject.SendMessage(inMessage, SendMessageOptions.DontRequireReceiver);
		}
	}

	/// <summary>
	/// Tells a guest that posting needs an account (a dialog with OK).
	/// </summary>
	public void ShowBecomeAMemberMessage()
	{
		mUiGenericDB = (GameObject)Instantiate(RsResourceManager.LoadAssetFromResources("PfUiGenericDBSocial"));
		UiGenericDB db = mUiGenericDB.GetComponent<UiGenericDB>();
		db._MessageObject = gameObject;
		// OK sends OnCloseDB to this screen, which destroys the dialog and clears the exclusive
		// grey overlay set below.
		db._OKMessage = "OnCloseDB";
		db.SetTextByID(_BecomeAMemberText._ID, _BecomeAMemberText._Text, false);
		db.SetButtonVisibility(false, false, true, false);
		UiInterface.SetExclusive(db, new Color(0.5f, 0.5f, 0.5f, 0.5f));
	}

	public void OnCloseDB()
	{
		if (mUiGenericDB != null)
		{
			Destroy(mUiGenericDB);
			mUiGenericDB = null;
		}
		// The exclusive state is cleared even when the dialog is already gone.
		UiInterface.SetExclusive(null, null);
	}
}
