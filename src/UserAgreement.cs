/*
 * Runs a guest or parent login and, when the server reports that terms are pending or
 * pTestUserPolicy is set, shows the agreement UI before finishing. Each CheckUserAgreement
 * overload stores the caller's details and callback, then logs in with ServiceLoginEventHandler as
 * the handler. Accepting the agreement runs LoginOnUserAcceptance, which repeats the login from
 * the stored details with a policy marking both documents accepted; the result comes back through
 * the same handler. Only that result, or an error, reaches the caller's callback together with the
 * stored user data.
 */
using UnityEngine;
using System;

public class UserAgreement {

    private bool mTestUserPolicy = false;
    private UiInterface mUI;
    private WsServiceEventHandler mCallback;
    private System.Object mUserData;
    private GameObject mMessageObject;
    private ParentLoginData mParentData = null; //used as a cache only in case of preregistration failure
    private bool mIsGuest;

    private string  mAppName = string.Empty;
    private string  mUserID = string.Empty;
    private string  mUserKey = string.Empty;
    private string  mUserName = string.Empty;
    private string  mPassword = string.Empty;
    private string  mChildUserID = string.Empty;
    private string mLocale = string.Empty;

    // Property
    public bool pTestUserPolicy {
        get { return mTestUserPolicy; }
        set { mTestUserPolicy = value; }
    }

    public UiInterface pUI {
        get { return mUI; }
        set { mUI = value; }
    }
    
    //-------------------------------------------------------------------------
    public void CheckUserAgreement(String appName, String userName, String locale, WsServiceEventHandler inCallback, System.Object inUserData) {
        // Marks the guest path, so that LoginOnUserAcceptance repeats LoginGuest.
        mIsGuest = true;
        mAppName = appName;
        mUserName = userName;
        mLocale = locale;
        mCallback = inCallback;
        mUserData = inUserData;
        WsWebService.LoginGuest (appName, userName, 
                                 locale, 
                                 ServiceLoginEventHandler, null, null);
    }

    //-------------------------------------------------------------------------
    public void CheckUserAgreement(String username, String password, String childUserID, String locale, WsServiceEventHandler inCallback, System.Object inUserData) {
        // Marks the parent path and keeps the credentials for the retry after acceptance.
        mIsGuest = false;
        mUserName = username;
        mPassword = password;
        mChildUserID = childUserID;
        mLocale = locale;
        mCallback = inCallback;
        mUserData = inUserData;
        WsWebService.LoginParent (username,
                                    password,
                                    childUserID,
                                    locale, 
                                    ServiceLoginEventHandler, null, null);
    }

    //-------------------------------------------------------------------------
    public void CheckUserAgreement(String locale, ParentLoginData parentData, WsServiceEventHandler inCallback, System.Object inUserData) {
        mIsGuest = false;
        mLocale = locale;
        mCallback = inCallback;
        mUserData = inUserData;
        // Kept for LoginOnUserAcceptance, which reuses it only when the PLAYED_AS_GUEST preference
        // is above 0.
        mParentData = parentData;
        WsWebService.LoginParent (locale, parentData, ServiceLoginEventHandler, inUserData);
    }

    //-------------------------------------------------------------------------
    public void ServiceLoginEventHandler (WsServiceType inType, WsServiceEvent inEvent, float inProgress, System.Object inObject, System.Object inUserData) {
        // Other service types are ignored, as are any events other than COMPLETE and ERROR.
        if (inType == WsServiceType.LOGIN_PARENT || inType == WsServiceType.LOGIN_GUEST) {
            if (inEvent == WsServiceEvent.COMPLETE) {
                ParentLoginInfo info = (ParentLoginInfo) inObject;
                UiCursorManager.SetDefaultCursor("Arrow");
                GameSettings.pInstance.DestroyLoadingGear();
                // A COMPLETE event with null info neither shows the terms nor calls back.
                if (info != null) {
                    // OR condition if for testing purpose only
                    if (mTestUserPolicy || info.LoginStatus == MembershipUserStatus.PendingTermsAndConditions) {
                        ShowUserTerms();
                    } else {
                        // The caller gets back its own stored user data, not the inUserData the
                        // service passed.
                        mCallback(inType, inEvent, inProgress, inObject, mUserData);
                    }
                }
            } else if (inEvent == WsServiceEvent.ERROR) { // destroy cursor anim if failed at any point. 
                UiCursorManager.SetDefaultCursor("Arrow", false);
                mCallback(inType, inEvent, inProgress, inObject, mUserData);
            }
        }
    }

    // UI
    private void ShowUserTerms()
    {
        // pUI must be set before a login needs the terms, since it is hidden here.
        mUI.SetVisibility(false);
        UiCursorManager.SetDefaultCursor("Arrow");
        // Reset so that the retried login after acceptance is judged only by the server's status
        // and does not show the terms again by itself.
        mTestUserPolicy = false;
        // Loads the agreement prefab from Resources by name and instantiates it.
        GameObject UiGo = GameObject.Instantiate((GameObject)RsResourceManager.LoadAssetFromResources("PfUiUserAgreement")) as GameObject;
        UiUserAgreement script = UiGo.GetComponent<UiUserAgreement>();
        script.AddAction(LoginOnUserAcceptance);
    }

    // Call back event for UserAgreegment
    private void LoginOnUserAcceptance() {          
        UiCursorManager.SetDefaultCursor("Loading");
        GameSettings.pInstance.InitializeLoadingGear();
        // Both documents are marked accepted. The guest and password logins send this policy, but
        // the cached parent-data login does not.
        UserPolicy policy = new UserPolicy();
        policy.PrivacyPolicy = true;
        policy.TermsAndConditions = true;
        if (mIsGuest) {
            WsWebService.LoginGuest (mAppName, mUserName, mLocale, ServiceLoginEventHandler, null, policy);
        } else if (PlayerPrefs.GetInt ("PLAYED_AS_GUEST", 0) > 0 && mParentData != null) {
            WsWebService.LoginParent (mLocale, mParentData, ServiceLoginEventHandler, mUserData);
        } else {
            WsWebService.LoginParent (mUserName, mPassword, mChildUserID, mLocale, ServiceLoginEventHandler, mUserData, policy);
        }
    }
}
