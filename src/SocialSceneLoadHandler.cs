/*
 * Runs a social scene whose content is chosen by a static interface type set before the scene
 * loads. On start it becomes the shared instance and opens the store, the buddy list or a user's
 * profile. Static fields keep the user ID, message type and selection across scene loads. Close
 * callbacks from the profile and the message board destroy the buddy list and load SpaceCycle. A
 * hidden generic dialog can lock the screen until OnDBClose removes it. The handler also switches
 * tutorial managers on one object and fills in display names from web service replies.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SocialSceneLoadHandler : MonoBehaviour
{
	public static string mPDAEnterSelection = string.Empty;
	private static string mUserID = string.Empty;
	private static FlashType mMessageType = FlashType.NONE;
	
    public LocaleString _FriendMuttPodText;
    /// <summary>
    /// Defaults to PROFILE, so Start opens a profile when no caller has set another type.
    /// </summary>
    private static SocialInterfaceType mSocialInteraceType = SocialInterfaceType.PROFILE;
    public WsUserMessage _UserCheckMsg;
    public static SocialInterfaceType pSocialInteraceType
    {
        get { return SocialSceneLoadHandler.mSocialInteraceType; }
        set { SocialSceneLoadHandler.mSocialInteraceType = value; }
    }
    public static string pPDAEnterSelection
    {
        get { return SocialSceneLoadHandler.mPDAEnterSelection; }
        set { mPDAEnterSelection = value; }
    }
    public static string pUserID
    {
        get { return SocialSceneLoadHandler.mUserID; }
        set { mUserID = value; }
    }
    public static FlashType pMessageType
    {
        get { return SocialSceneLoadHandler.mMessageType; }
        set { mMessageType = value; }
    }

    private GameObject mUiGenericDB = null;
    /// <summary>
    /// Set in Start, so it points to the most recently started handler.
    /// </summary>
    private static SocialSceneLoadHandler mInstance = null;
    public static SocialSceneLoadHandler pInstance
    {
        get { return mInstance; }
    }

    public void Start()
    {
        // Published first, so anything that reaches pInstance after this point finds this handler.
        mInstance = this;
        UiCursorManager.SetDefaultCursor("Arrow", true);
        if (_UserCheckMsg != null)
        {
            _UserCheckMsg.gameObject.SetActive(true);
        }

        // Any type other than STORE, BUDDYLIST or PROFILE opens nothing, but sound settings are
        // still updated.
        if (SocialSceneLoadHandler.pSocialInteraceType == SocialInterfaceType.STORE)
        {
            RsResourceManager.DestroyLoadScreen();
            SetCameraEnableFlag(false);
        }
        else if (SocialSceneLoadHandler.pSocialInteraceType == SocialInterfaceType.BUDDYLIST)
        {
            UiMessageBoard.SetCallBackObject(gameObject);
            UiBuddyList.ShowBuddyList(_BuddyListResourceName);
        }
        else if (SocialSceneLoadHandler.pSocialInteraceType == SocialInterfaceType.PROFILE)
        {
            UiMessageBoard.SetCallBackObject(gameObject);
            // The profile shown belongs to the ID stored in pUserID before the scene loaded.
            UiProfile.ShowProfile(pUserID, gameObject);
        }
        GameSettings.pInstance.updateSoundSettings();
    }
    public void OnProfileLoaded()
    {

    }
    private IEnumerator CheckBFFTut()
    {
        yield return 0;
    }
    /// <summary>
    /// Resets the static message type to NONE before leaving, so a later visit starts without the
    /// old type.
    /// </summary>
    public void OnMessageBoardClose()
    {
        SetCameraEnableFlag(true);

        UiMessageBoard.SetCallBackObject(null);
        mMessageType = FlashType.NONE;

        LoadMuttPodScene();
    }
    public void OnProfileClose()
    {
        Debug.LogError("OnProfileClose 11111111111111111");
        LoadMuttPodScene();
    }
    /// <summary>
    /// On success, the open profile is closed, or else the message board when no profile exists,
    /// and the buddy list is destroyed; in both cases the hidden generic dialog is then removed.
    /// </summary>
    public void OnVisitPodFromProfile(bool isSuccessful)
    {
        if (isSuccessful == true)
        {
            if (UiProfile.pInstance != null)
            {
                UiProfile.SetCallBackObject(null);
                UiProfile.pInstance.CloseUI();
            }
            else if (UiMessageBoard.pInstance != null)
            {
                UiMessageBoard.pInstance.SetVisibility(false);
                UiMessageBoard.SetCallBackObject(null);
                UiMessageBoard.pInstance.Close();
            }

            DoCleanup();
        }
        OnDBClose();
    }

    public void OnPDAClosed()
    {
    }



    public void SetCameraEnableFlag(bool inEnable)
    {
    }

    /// <summary>
    /// Destroys any buddy list first, then loads the SpaceCycle level.
    /// </summary>
    public void LoadMuttPodScene()
    {
        DoCleanup();
        RsResourceManager.LoadLevel("SpaceCycle");

    }

    /// <summary>
    /// Static, so it can run without a handler; it does nothing when no buddy list exists.
    /// </summary>
    public static void DoCleanup()
    {
        if (UiBuddyList.pInstance != null)
        {
            Destroy(UiBuddyList.pInstance.gameObject);
        }
    }
    /// <summary>
    /// Handles only display-name replies. String user data is a user ID whose buddy receives the
    /// name; other user data is cast to a UiItem whose text becomes the name. Errors only reset the
    /// cursor.
    /// </summary>
    void ServiceEventHandler(WsServiceType inType, WsServiceEvent inEvent, float inProgress, object inObject, object inUserData)
    {
        if (inType == WsServiceType.DISPLAYNAME)
        {
            if (inEvent == WsServiceEvent.COMPLETE)
            {
                // Stored before the branch, so the field always holds the last name received.
                mDisplayName = (string)inObject;
                if (inUserData.GetType() == typeof(string))
                {
                    string userId = (string)inUserData;
                    Buddy buddy = BuddyList.pInstance.GetBuddy(userId);

                    if (buddy != null)
                    {
                        buddy.DisplayName = (string)inObject;
                    }

                    UiCursorManager.SetDefaultCursor("Arrow", true);
                }
                else
                {
                    UiItem item = (UiItem)inUserData;
                    // For a display name A, the item reads A followed directly by the localized
                    // string looked up by _FriendMuttPodText's ID and text.
                    item.SetText(mDisplayName + StringTable.GetStringData(_FriendMuttPodText._ID, _FriendMuttPodText._Text));
                }
            }
            else if (inEvent == WsServiceEvent.ERROR)
            {
                UiCursorManager.SetDefaultCursor("Arrow", true);
            }
        }
    }

    #region Tutorial and Flash Stuffs
    private string mDisplayName = string.Empty;
    public string _BuddyListResourceName = "RS_DATA/PfUiBuddyList.unity3d/PfUiBuddyList";
    public MVInteractiveTutManager _TutManager = null;

    /// <summary>
    /// Switches to the tutorial manager of the given type and plays it if it is not complete.
    /// </summary>
    /// <param name="tutorialType"></param>
    public void SetTutorialManager(string tutorialType)
    {
        // The current manager is disabled first, and every replacement is fetched from the same
        // GameObject, so each tutorial component has to sit beside the current one.
        _TutManager.enabled = false;
        switch (tutorialType)
        {
			case "MuttPod":
				{
					_TutManager = _TutManager.gameObject.GetComponent<MuttPodInteractiveTutManager>();
				}
				// MuttPod returns right after the swap, so its manager is neither enabled nor
				// played here.
				return;
            case "Store":
                {
                    _TutManager = _TutManager.gameObject.GetComponent<PodStoreInteractiveTutorial>();
                }
                break;
            case "Buddy":
                {
                    _TutManager = _TutManager.gameObject.GetComponent<BuddyInteractiveTutorial>();
                }
                break;
            case "Message":
                {
                    _TutManager = _TutManager.gameObject.GetComponent<MessageBoardInteractiveTutorial>();
                }
                break;
            case "Profile":
                {
                    _TutManager = _TutManager.gameObject.GetComponent<ProfileInteractiveTutorial>();
                }
                break;
            case "BFF":
                {
                    _TutManager = _TutManager.gameObject.GetComponent<BFFInteractiveTutorial>();
                }
                break;
            // An unknown type logs an error and leaves the old manager in place but disabled.
            default:
                {
                    Debug.LogError("@@@@@@@@@@@@@ ERROR not tutorialType " + tutorialType + " Found !!!");
                    return;
                }
        }

        // A missing component or a completed tutorial leaves the manager disabled.
        if (_TutManager != null && _TutManager.IsTutorialComplete() == false)
        {
            _TutManager.enabled = true;
            _TutManager.PlayTutorial();
        }
    }

    #endregion

    #region Generic DB Usage
    //Creates a hidden UiGenericDB that makes the screen exclusive.
    public void ShowHiddenGenericDB()
    {
        // Any earlier dialog is destroyed first, so only one hidden dialog is held at a time.
        if (mUiGenericDB != null)
        {
            Destroy(mUiGenericDB);
        }

        mUiGenericDB = (GameObject)Instantiate(RsResourceManager.LoadAssetFromResources("PfUiGenericDB"));
        UiGenericDB genericDb = (UiGenericDB)mUiGenericDB.GetComponent("UiGenericDB");
        genericDb.SetVisibility(false);
        // The dialog stays invisible, yet making it exclusive with a half-transparent grey color
        // locks the rest of the screen.
        UiInterface.SetExclusive(genericDb, new Color(0.5f, 0.5f, 0.5f, 0.5f));
    }

    /// <summary>
    /// Removes the Generic DB on Close.
    /// </summary>
    public void OnDBClose()
    {
        // Exclusivity is cleared below even when no dialog was ever created.
        if (mUiGenericDB != null)
        {
            Destroy(mUiGenericDB);
        }

        //Release Resources.
        UiInterface.SetExclusive(null, null);
    }
    #endregion
}
