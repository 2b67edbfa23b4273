using UnityEngine;
using System.Xml.Serialization;

/// <summary>
///  this object is the object in the scene to make all the calls
///   to show the dashboard and change which set of features it shows
/// </summary>
/// 
public class UiDashboard : UiInterface
{
	/// <summary>
	/// bundle location of the dashboard
	/// </summary>
	public const string	DASHBOARD_RESOURCE_NAME = "RS_DATA/PfUiDashboard.unity3d/PfUiDashboard";

	/// <summary>
	/// this object contains all the loaded data for the priofile that owns this dashboard
	/// </summary>
	public static UserProfile pUserProfile;

	/// <summary>
	/// Receives the profile avatar photo.
	/// </summary>
	public GameObject _TextureObj;
	public GameObject _CameraObj;

	/// <summary>
	/// optional tutorial screens can be displayed when dashboard is loaded
	/// </summary>
	public TextAsset _TutorialTextAsset;
	/// <summary>
	/// this is the localization name of the intro for the tutorial
	/// the rest of the tutorials are the name +n where n is 0 - N
	/// where N is 1 less that the number of tutorials to be shown
	/// example Intro = "ProfileIntro0", in the text-asset we are looking for ProfileIntro1
	/// etc to ProfileIntroN
	/// </summary>
	public string _Intro;
    public LocaleString _WebServiceErrorText;
	// /user info about this ui
	private UiItem mRankIcon;

	// manages getting photos of the users
	private AvPhotoManager mPhotoManager;
	// dialog for web service errors or other problems
	private GameObject mUiGenericDB;

	// indicates if we are wating for profile bundle to load
	private bool mLoading = true;

	/// <summary>
	/// this is a call back for the profiles avatar photo
	/// we do this becasuse it could be on another server
	/// </summary>
	/// <param name="tex"> texture </param>
	/// <param name="inUserData"> null is whats returned, not used </param>
	public void ProfileAvPhotoCallback(Texture tex, System.Object inUserData)
	{
		if (_TextureObj != null)
		{
			UtUtilities.SetObjectTexture(_TextureObj, 0, tex);
		}
	}

	/// <summary>
	/// Static so ShowDashboard can set it before the dashboard instance exists.
	/// </summary>
	static GameObject mUserNotifyDashboard = null;		// messages will be sent to this object when dashboard is closed

   public void OnSetVisibility(bool t )
   {
	   SetVisibility(t);
	   // _CameraObj must be assigned, or this throws.
	   _CameraObj.SetActive(t);
   }

  	/// <summary>
   /// this static is the instance of this ui that is in the scene
   /// </summary>
   public static UiDashboard pInstance = null;


	/// <summary>
	/// opens the dashboard
	/// </summary>
	private void OpenUI()
	{
		// Update polls pUserProfile until it is ready or in error.
		mLoading = true;
		// send message to all child interfaces so they can be set up

        BroadcastMessage("OnOpenUI", pUserProfile.UserID);
		pInstance = this;
	}

	/// <summary>
	/// closes the dashboard
	/// </summary>
	public void CloseUI()
	{
		// send message to all child interfaces so they close can do any saves
		BroadcastMessage("OnCloseUI");
		AvAvatar.SetUIActive(true);
		AvAvatar.pState = AvAvatarState.IDLE;

		// Destroy is deferred to frame end, so the rest of this method still runs.
		Destroy(gameObject);

		pInstance = null;
		pUserProfile = null;
		mPhotoManager.DestroyLiveShot();

		//So the dash board can remove the dash board cache
		if(mUserNotifyDashboard != null)
		{
			// inform the object that the dashboard is closed
			mUserNotifyDashboard.SendMessage("DashboardClosed");
			mUserNotifyDashboard = null;
		}

	}
    
    public void OnTutorialDone(string tid)
    {
        UiInterface.SetExclusive(null, null);
        SetInteractive(true);
    }


    public override void Initialize()
    {
        base.Initialize();

		mRankIcon = FindItem("RankIcon");

		mPhotoManager = AvPhotoManager.Init("PfProfilePhotoMgr");

        // Stays disabled until Update sees the profile is ready.
        Disable();

        BuddyList.ReInit();
    }

    public override void Start()
	{
		// All panels hide until ProfileDataReady shows them.
		BroadcastMessage("OnSetVisibility", false);
	}

	/// <summary>
	/// called means we can edit these ui features
	/// </summary>
	/// <param name="t"></param>
	public void EnableEdit(bool t)
	{
	}

	private void RankImageLoadingEvent(string inURL, RsResourceLoadEvent inEvent, float inProgress, System.Object inObject)
	{
		switch (inEvent)
		{
			case RsResourceLoadEvent.COMPLETE:
				{
					Texture texture = (Texture)inObject;
					mRankIcon.SetTexture(texture);
					mRankIcon.SetCenterReg(true);
				}
				break;
		}
	}

	public virtual void ProfileDataReady(UserProfile p)
	{
		UiCursorManager.SetDefaultCursor("Arrow", true);
		BroadcastMessage("OnSetVisibility", true);
		FindItem("MemberIcon").SetVisibility(p.IsMember());
		FindItem("NonMemberIcon").SetVisibility(!p.IsMember());
		UiItem txtItem = FindItem("txtName");
		txtItem.SetText(p.GetDisplayName());
		// Uses the static pUserProfile rather than p; both are the same object when reached
		// through Update.
		mPhotoManager.TakePhoto(pUserProfile.UserID, null, ProfileAvPhotoCallback, null);

		// load rank icon and stuff
		UserRank rank = UserRankData.GetUserRank(p.AvatarInfo.AchievementInfo.RankID);
		if (rank != null)
		{
			FindItem("RankBtn").SetToolTipText(rank.Name);
			UiItem rankText = FindItem("TxtRank");
			if (rankText != null)
			{
				rankText.SetText(rank.RankID.ToString());
			}
			if (!string.IsNullOrEmpty(rank.Image))
			{
				RsResourceManager.Load(rank.Image, RankImageLoadingEvent);
			}
		}

		// If the tutorial starts, the dashboard is locked until OnTutorialDone.
		if ((_TutorialTextAsset != null) && (TutorialManager.StartTutorial(_TutorialTextAsset, _Intro, true, 2, gameObject)))
		{
			// disable ourself, we will be notified when tutorials are completed
			UiInterface.SetExclusive(this, null);
			SetInteractive(false);
		}
	}

	public override void Update()
	{
		base.Update();
		if (mLoading)
		{
			// see if bundle has been loaded
			if (pUserProfile.pIsError)
			{
				ShowDialog(_WebServiceErrorText._ID, _WebServiceErrorText._Text, "OnCloseDBError" );
				mLoading = false;
			}
			else if (pUserProfile.pIsReady)
			{
				Enable();
				mLoading = false;
				// Editing is enabled only when the profile belongs to the signed-in user.
				BroadcastMessage("EnableEdit", (pUserProfile.UserID == UserInfo.pInstance.UserID));
				// EnableEdit is broadcast before ProfileDataReady, so panels know the edit mode
				// before they fill in.
				BroadcastMessage("ProfileDataReady", pUserProfile);
			}
		}
	}

	// start a dialog system message for error or info
	private void ShowDialog(int id, string text, string closeMessage)
	{
		UiCursorManager.SetDefaultCursor("Arrow", true);
		mUiGenericDB = (GameObject)Instantiate(RsResourceManager.LoadAssetFromResources("PfUiGenericDBSocial"));
		UiGenericDB db = mUiGenericDB.GetComponent<UiGenericDB>();
		db._MessageObject = gameObject;
		db._CloseMessage = closeMessage;
		db.SetButtonVisibility(false, false, false, true);
		db.SetTextByID(id, text, false);
		UiInterface.SetExclusive(db, new Color(0.5f, 0.5f, 0.5f, 0.5f));
	}

	// close the db and profile
	public void OnCloseDBError()
	{
		AvAvatar.SetUIActive(true);
		AvAvatar.pState = AvAvatarState.IDLE;

		if (mUiGenericDB != null)
		{
			Destroy(mUiGenericDB);
			mUiGenericDB = null;
		}
		UiInterface.SetExclusive(null, null);
		CloseUI();
	}

	public void OnCloseDB()
	{
		if (mUiGenericDB != null)
		{
			Destroy(mUiGenericDB);
			mUiGenericDB = null;
		}

		UiInterface.SetExclusive(null, null);
		SetInteractive(true);
	}

	public override void ProcessClicked(UiItem item)
	{
		base.ProcessClicked(item);
		switch (item.GetName())
		{
			case "btnExit":
				CloseUI();
				break;
			default:
				break;
		}
	}

	public static void BundleReady()
	{
	}

	// loads the dashboard until is complete
	public static void OnAssetLoadingEvent(string inURL,
		RsResourceLoadEvent inEvent, float inProgress, System.Object inObject)
	{
		switch (inEvent)
		{
			case RsResourceLoadEvent.COMPLETE:
				// load the ui
				GameObject go = (GameObject)Instantiate((GameObject)inObject);
				go.name = ((GameObject)inObject).name;
				// OpenUI is private but SendMessage can still reach it.
				go.SendMessage("OpenUI");
				break;

			case RsResourceLoadEvent.ERROR:
				AvAvatar.pState = AvAvatarState.IDLE;
				AvAvatar.SetUIActive(true);
				UiCursorManager.SetDefaultCursor("Arrow", true);
				break;
		}
	}

	// starts loading the profile ui bundle from internet server
	public static void LoadProfileBundle(string bResName)
	{
		AvAvatar.SetUIActive(false);
		AvAvatar.pState = AvAvatarState.WAIT;
		UiCursorManager.SetDefaultCursor("Loading", true);
		// The name must have at least three '/'-separated parts: bundle path is the first two, the
		// asset the third. Example: "RS_DATA/PfUiDashboard.unity3d/PfUiDashboard".
		string[] rpath = bResName.Split('/');
        RsResourceManager.LoadAssetFromBundle(rpath[0] + "/" + rpath[1], rpath[2],
			OnAssetLoadingEvent, typeof(GameObject));
	}
    
    /// <summary>
    /// static call to dashboard enables user to tell dashboard what object to give message to.
    /// </summary>
    /// <param name="dashboardObject"></param>
    public static void ShowDashboard(GameObject dashboardObject)
	{
		// Receives "DashboardClosed" when the dashboard closes.
		mUserNotifyDashboard = dashboardObject;
		ShowDashboard();
	}

	//---------------- Public Interfaces ------------
	// This is the function to be called to show the Dashboard
	public static void ShowDashboard()
	{
		// The profile load starts at the same time as the bundle load; Update waits for it.
		pUserProfile = UserProfile.LoadUserProfile(UserInfo.pInstance.UserID);
		LoadProfileBundle(DASHBOARD_RESOURCE_NAME);
	}

}
