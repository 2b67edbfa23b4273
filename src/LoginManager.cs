/*
 * Keeps one LoginManager alive across scenes that sends account, guest, child, registration,
 * password-recovery and currency requests to WsWebService and passes each asynchronous result back
 * to the UI. Every request method first stores its caller in mMessageObject, and the matching
 * callback uses SendMessage on whatever object that field holds when the reply arrives. Session
 * state lives in mParentInfo, mChildID and mIsLoggedIn. Remembered credentials, the remember-me
 * flag and the last child are kept in PlayerPrefs, with credentials encrypted by TripleDES under
 * ProductConfig.pSecret. Start runs InitGameSettings, which replaces the default locale, device id
 * and product name.
 */
using UnityEngine;
using System;
using System.Collections;
using System.IO.IsolatedStorage;
using System.Text;

using Boomlagoon.JSON;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public class LoginManager : MonoBehaviour
{
	/// <summary>
	/// Set by the first Awake; any later LoginManager destroys its own GameObject, so pInstance
	/// stays on the first one.
	/// </summary>
	private static LoginManager mInstance = null;
	private bool mIsProductVersionCheckDone = false;
	private string mLocale = "en-US";
	/// <summary>
	/// InitGameSettings overwrites this default with the encrypted id from GetUniqueId, and
	/// RegisterParent and ConvertGuest send it to the service.
	/// </summary>
	private string mMacAddress = "KAI_MAC_12";
    /// <summary>
    /// Filled when a parent or guest login completes; pIsParentLoggedIn tests it, and ConvertGuest
    /// and the guest flow read its ApiToken and ChildList, so they need it non-null.
    /// </summary>
    private ParentLoginInfo mParentInfo = null;

	private bool mIsLoggedIn = false;
	
	/// <summary>
	/// One shared reply target for all requests, so a new request changes where replies still
	/// pending from earlier requests are sent.
	/// </summary>
	private GameObject mMessageObject = null; 
	
	/// <summary>
	/// PlayerPrefs int: 1 means remember credentials, 0 means don't; CheckRememberMeStatus writes 1
	/// when the key is missing.
	/// </summary>
	const string REMEMBER_USERINFO = "REMEMBER_USERINFO";
	const string USER_REGISTERED_ON_DEVICE = "USER_REGISTERED_ON_DEVICE";
	const string IS_GUEST_ACCOUNT_SYNCED = "IS_GUEST_ACCOUNT_SYNCED";
	/// <summary>
	/// The encrypted user name is stored under this key, and IsUserInfoSaved treats its presence as
	/// saved credentials.
	/// </summary>
	public const string REM_USER_NAME = "REM_USER_NAME";
	public const string REM_PASSWORD = "REM_PASSWORD";
	/// <summary>
	/// Holds "parentEmail&gt;childID", written by SaveCurrentChildName and split again by
	/// GetLastPlayedChildName.
	/// </summary>
	const string REM_CHILD_NAME = "REM_CHILD_NAME";
	
	public LoginStrings _Strings;

	public string _ProductNameiOS = "Mad Penguins iOS";
	public string _ProductNameAmazon = "Mad Penguins Amazon";
	public string _ProductNameNOOK = "Mad Penguins NOOK";
	public string _ProductNameGoogle = "Mad Penguins Google";
	/// <summary>
	/// Replaced by InitGameSettings at Start; readers that run before Start see this default.
	/// </summary>
	private string mProductName = "Mad Penguins"; 
	public string _TermsAndConditionsURL = "http://www.kidsgames.example/Terms.aspx";
	public string _PrivacyPolicyURL = "http://www.kidsgames.example/PrivacyPolicy.aspx";

	// used by input fields
	private string mUserName = string.Empty;
	private string mPassword = string.Empty;
	
	/// <summary>
	/// Copied from mUserName whenever credentials are loaded or saved.
	/// </summary>
	private string mStoredUserName = string.Empty;

	/// <summary>
	/// Set by SaveCurrentChildName and by a successful child login with a non-empty token.
	/// </summary>
	private string mChildID = string.Empty;
	/// <summary>
	/// GetLastPlayedChildName compares this against the parent part of the stored value, so set it
	/// before calling that method.
	/// </summary>
	private string mParentEmailID = string.Empty;

	public int _MinParentAge = 13;
	public int _MaxNumChild = 6;
	public int _MaxNameChar = 30;

	public int _PlayAsGuestCount = 0;
	public int _MaxPlayerCanPlayAsGuest = 3;

	// change the guest status check on app launch, login and signup with valid acc details
	// if nothing worked, it will be always true so false for every first launch
	public bool _IsPlayAsGuestChecked = false;
	public bool _IsUnauthorizedUser = false;

	private bool mHasUserPerformedLogout = false;

	// can the guest register into the game from the settings(gdpr changes - here we are doing sign up screen as the sign up for guest user will work as sync with guest user if they want to)
	public bool _EnableGDPR = false;

	public static bool _OnParentsPage = false; // do we have to delete guest user on parents page
		
	/// <summary>
	/// Only the most recent dialog is tracked, so a second ShowOkMessageDialog replaces the
	/// reference and DestroyGenericDB removes only the newer one.
	/// </summary>
	private static GameObject mGenericDB = null;
	private static UiGenericDB mGenericDBScript= null;

	/// <summary>
	/// Turns true after either a parent or a guest login completes, because both write mParentInfo.
	/// </summary>
	public bool pIsParentLoggedIn
	{
		get 
		{
            return mParentInfo != null; 
		}
	}

	public bool pHasUserPerformedLogout
	{
		get 
		{
			return mHasUserPerformedLogout;
		}
		set 
		{
			mHasUserPerformedLogout = value;
		}
	}
	
	public string pmParentEmailID {
		get	{
			return mParentEmailID;
		}
		set{
			mParentEmailID = value;
		}
	}
	
	public string pChildID {
		get	{
			return mChildID;
		}
		set	{
			mChildID = value;
		}
	}
	
	public bool pIsLoggedIn
	{
		get 
		{
			return mIsLoggedIn;
		}
		set 
		{
			mIsLoggedIn = value;		
		}
	}
	
	public string pProductName {
		get	{
			return mProductName;
		}
	}

	public string pMacAddress {
		get	{
			return mMacAddress;
		}
	}

	public bool pIsProductVersionCheckDone {
		get	{
			return mIsProductVersionCheckDone;
		}
		set	{
			mIsProductVersionCheckDone = value;
		}
	}
	
	public string pStoredUserName {
		get	{
			return mStoredUserName;
		}
		set	{
			mStoredUserName = value;
		}
	}

	public static LoginManager pInstance {
		get	{
			return mInstance;
		}
	}

	public string pUserName {
		get	{
			return mUserName;
		}
		set	{
			mUserName = value;
		}
	}

	public string pPassword {
		get	{
			return mPassword;
		}
		set	{
			mPassword = value;
		}
	}

	public ParentLoginInfo pParentInfo {
		get	{
			return mParentInfo;
		}
		set	{
			mParentInfo = value;
		}
	}

	public string pLocale {
		get	{
			return mLocale;
		}
	}
	
   	void Awake() 
  	{ 
 		if (pInstance == null)
			mInstance = this;
		else 
		{
			GameObject.Destroy(gameObject);
		}	
  	} 
	
	/// <summary>
	/// DontDestroyOnLoad keeps the manager, and the state above, alive when scenes change.
	/// </summary>
	private void Start()
	{
		pHasUserPerformedLogout = false;

		InitGameSettings();
		DontDestroyOnLoad(gameObject);
	}
	
	/// <summary>
	/// Gets the locale from UtUtilities and rebuilds the device id through GetUniqueId.
	/// </summary>
	public void InitGameSettings()
	{
		mLocale = UtUtilities.GetLocaleLanguageV2();
		
		mMacAddress = GetUniqueId();
		
		mProductName = "Hyperblast2AndroidFree";
	}	
	
	/// <summary>
	/// Reads through pInstance, so it works only after an Awake has registered the singleton.
	/// </summary>
	public static LoginStrings GetStrings()
	{
		return pInstance._Strings;
	}
	
	/// <summary>
	/// Returns the real id only when a parent or guest session exists and UserInfo has been
	/// created; otherwise it returns "Guest".
	/// </summary>
	public string GetUserID()
	{
		if (pParentInfo != null && UserInfo.pInstance != null)
		{
			return UserInfo.pInstance.UserID;
		}
		else
			return "Guest";
	}
		
	/// <summary>
	/// Loads remembered credentials into mUserName, mPassword and pStoredUserName as a side effect.
	/// If either value fails to decrypt, both keys are deleted and the method returns false.
	/// </summary>
	public bool IsUserInfoSaved()
	{
		bool savedUserInfo = false;
		
		if (PlayerPrefs.HasKey(REM_USER_NAME))
		{
			try
			{
				// Set before decrypting; the catch block resets it, so the method returns true
				// only when both values decrypt.
				savedUserInfo = true;
					
				mUserName = TripleDES.DecryptUnicode(PlayerPrefs.GetString(REM_USER_NAME), ProductConfig.pSecret);
				mPassword = TripleDES.DecryptUnicode(PlayerPrefs.GetString(REM_PASSWORD), ProductConfig.pSecret);
				pInstance.pStoredUserName	 = mUserName;
			}
			catch(Exception ex)
			{
				Debug.Log("exception = " + ex);
		        PlayerPrefs.DeleteKey(REM_USER_NAME);
		        PlayerPrefs.DeleteKey(REM_PASSWORD);
				savedUserInfo = false;
			}
		}
					
		return savedUserInfo;
	}
	
	/// <summary>
	/// On a first launch the key is missing, so 1 is written and saved, and remembering defaults to
	/// on. A stored value other than 0 or 1 also returns false.
	/// </summary>
	public bool CheckRememberMeStatus()
	{
		bool needToRemember = false;
		
		if (!PlayerPrefs.HasKey(REMEMBER_USERINFO))
		{
			PlayerPrefs.SetInt(REMEMBER_USERINFO, 1);
			PlayerPrefs.Save();
			needToRemember = true;
		}
		else if (PlayerPrefs.GetInt(REMEMBER_USERINFO) == 1)
		{
			needToRemember = true;	
		}
		else if (PlayerPrefs.GetInt(REMEMBER_USERINFO) == 0)
		{
			needToRemember = false;			
		}
		
		return needToRemember;
	}
	
	/// <summary>
	/// Joins the API key and the device id from UtUtilities, then encrypts the result with the
	/// product secret.
	/// </summary>
	private string GetUniqueId()
	{
		string encryptedAcct = TripleDES.EncryptUnicode(ProductConfig.pApiKey + UtUtilities.GetUniqueID() , ProductConfig.pSecret);
		return encryptedAcct;
	}
	
	/// <summary>
	/// Returns true only when the stored value is exactly 1; a missing key returns false.
	/// </summary>
	public bool CheckUserRegisteredOnDeviceStatus()
	{
		bool isRegisteredOnDevice = false;
		
		if (PlayerPrefs.HasKey(USER_REGISTERED_ON_DEVICE))
		{
			if (PlayerPrefs.GetInt(USER_REGISTERED_ON_DEVICE) == 1)
			{
				isRegisteredOnDevice = true;
			}
		}
		
		return isRegisteredOnDevice;
	}
	
	/// <summary>
	/// Returns true only when the stored value is exactly 1; a missing key returns false.
	/// </summary>
	public bool CheckGuestAccountSynchedStatus()
	{
		bool isGuestSynched = false;

		if (PlayerPrefs.HasKey(IS_GUEST_ACCOUNT_SYNCED))
		{
			if (PlayerPrefs.GetInt(IS_GUEST_ACCOUNT_SYNCED) == 1)
			{
				isGuestSynched = true;
			}
		}
		
		return isGuestSynched;
	}

    /// <summary>
    /// The reply reaches UiLoginServiceLoginEventHandler under the LOGOFF_PARENT type.
    /// </summary>
    public void LogOffParent(GameObject messageObject)
	{
		mMessageObject = messageObject;
        WsWebService.LogOffParent(new WsServiceEventHandler(UiLoginServiceLoginEventHandler), null);
	}
	
    /// <summary>
    /// The reply goes to UiLoginServiceLoginEventHandler with null user data, and the LOGIN_PARENT
    /// branch stores the returned ParentLoginInfo.
    /// </summary>
    public void LoginParent(string username, string password, string childUserID, string locale, object inUserData, GameObject messageObject)
	{
		mMessageObject = messageObject;
        WsWebService.LoginParent(username, password, childUserID, locale, new WsServiceEventHandler(UiLoginServiceLoginEventHandler), null);
	}

    /// <summary>
    /// The caller supplies its own callback here, so mMessageObject is left alone, no SendMessage
    /// notifications follow and mParentInfo is not set by this class.
    /// </summary>
    public void LoginParent(string username, string password, string childUserID, WsServiceEventHandler inCallback, string locale, object inUserData)
	{
        WsWebService.LoginParent(username, password, childUserID, locale, inCallback, inUserData);
	}
	
	/// <summary>
	/// The reply goes to the LOGIN_GUEST branch of UiLoginServiceLoginEventHandler, which continues
	/// straight into a child login for the guest.
	/// </summary>
	public void LoginGuest(string appName, string playerName, GameObject messageObject)
	{
		mMessageObject = messageObject;
        WsWebService.LoginGuest(appName, playerName, pLocale, new WsServiceEventHandler(UiLoginServiceLoginEventHandler), null, null);
	}

	/// <summary>
	/// Lets a callback registered elsewhere reuse this handler after setting the reply target.
	/// </summary>
	public void OnChildLoginDone(WsServiceType inType, WsServiceEvent inEvent, float inProgress, object inObject, object inUserData, GameObject messageObject)
	{
		mMessageObject = messageObject;
		UiLoginServiceLoginEventHandler(inType, inEvent, inProgress, inObject, inUserData);
	}

	public void OnUiChildLoginDone(WsServiceType inType, WsServiceEvent inEvent, float inProgress, object inObject, object inUserData, GameObject messageObject)
	{
		mMessageObject = messageObject;
		UIChildLoginServiceEventHandler(inType, inEvent, inProgress, inObject, inUserData);
	}
	
	/// <summary>
	/// true deletes all three keys, so the next CheckRememberMeStatus re-defaults to 1. false
	/// blanks the values but keeps REM_USER_NAME, so IsUserInfoSaved still finds the key and tries
	/// to decrypt the blank value.
	/// </summary>
	public void DeleteUserCredentials(bool isDelete = false)
	{
		if (isDelete)
		{
			PlayerPrefs.DeleteKey(REM_USER_NAME);
	        PlayerPrefs.DeleteKey(REM_PASSWORD);
			PlayerPrefs.DeleteKey(REMEMBER_USERINFO);
			PlayerPrefs.Save();
		}	
		else
		{
			if (PlayerPrefs.HasKey(REM_USER_NAME))
			{
				PlayerPrefs.SetString(REM_USER_NAME, string.Empty);
				PlayerPrefs.SetString(REM_PASSWORD,string.Empty);
				PlayerPrefs.Save();
			}
		}
	}

	/// <summary>
	/// Does not call PlayerPrefs.Save, so the value is written to disk later by Unity or by the
	/// next Save call.
	/// </summary>
	public void SetRememberMeInfo(int needToRemember)
	{
		PlayerPrefs.SetInt(REMEMBER_USERINFO, needToRemember);
	}

	/// <summary>
	/// PlayerPrefs.GetInt returns 0 for a missing key, so "never set" reads the same as "don't
	/// remember".
	/// </summary>
	public int GetRememberMeInfo()
	{
		return PlayerPrefs.GetInt(REMEMBER_USERINFO);
	}

	/// <summary>
	/// Only stores the reply target; no version request is sent here.
	/// </summary>
	public void CheckProductVersion(GameObject messageObject)
	{
		mMessageObject = messageObject;
	}
	
	/// <summary>
	/// Encrypts the current mUserName and mPassword, so set pUserName and pPassword before calling
	/// it.
	/// </summary>
	public void SaveUserCredentials()
	{
		mStoredUserName = mUserName;
		PlayerPrefs.SetString(REM_USER_NAME, TripleDES.EncryptUnicode(mUserName, ProductConfig.pSecret));
		PlayerPrefs.SetString(REM_PASSWORD, TripleDES.EncryptUnicode(mPassword, ProductConfig.pSecret));
		PlayerPrefs.Save();
		
	}
	
	public void OpenURL(string urlLink)
	{
		Application.OpenURL(urlLink);
	}
	
	public void SaveCurrentChildName(string userID)
	{
		mChildID = userID;
		
		string parentChildName = mParentEmailID + ">" + userID;
		PlayerPrefs.SetString(REM_CHILD_NAME, parentChildName);
		PlayerPrefs.Save();
	}
	
	public string GetLastPlayedChildName()
	{
		string parentChildName = string.Empty;
		
		if (PlayerPrefs.HasKey(REM_CHILD_NAME))
		{
			parentChildName = PlayerPrefs.GetString(REM_CHILD_NAME);
		}
		
		string[] splits = parentChildName.Split('>');
		
		if (splits.Length == 2 )
		{
			if (splits[0] == mParentEmailID)
			{
				return splits[1];
			}	
		}
		
		return string.Empty;
	}
	
	/// <summary>
	/// The reply goes to UIChildLoginServiceEventHandler with inUserData unchanged, and that
	/// handler casts it to the child's user id string.
	/// </summary>
	public void LoginChild(string parentToken, string childUserID, string locale, object inUserData, GameObject messageObject)
	{
		mMessageObject = messageObject;
		WsWebService.LoginChild(parentToken, childUserID, locale, new WsServiceEventHandler(UIChildLoginServiceEventHandler), inUserData);
	}	
	
	/// <summary>
	/// The result is sent to SetGameCurrencyServiceEventHandler with null user data.
	/// </summary>
	public void SetGameCurrency(int amount, object inUserData, GameObject messageObject)
	{
		mMessageObject = messageObject;
		WsWebService.SetGameCurrency(amount, new WsServiceEventHandler(SetGameCurrencyServiceEventHandler), null);
	}

	public void SetMessageObject(GameObject inMessageObject)
	{
		mMessageObject = inMessageObject;
	}
	
	/// <summary>
	/// Only a COMPLETE reply with a result reaches the UI; RecoverPasswordServiceEventHandler
	/// ignores errors.
	/// </summary>
	public void RecoverPassword(string email, object inUserData, GameObject messageObject)
	{
		mMessageObject = messageObject;
		WsWebService.RecoverPassword(email, new WsServiceEventHandler(RecoverPasswordServiceEventHandler), null);
	}
	
	/// <summary>
	/// Shares UIAddChildOnRegisterDone with ConvertGuest; the reply payload includes the service
	/// type so the receiver can tell them apart.
	/// </summary>
	public void RegisterChild(string appName, string parentApiToken, string childName, int day, int month, int year, string gender, object inUserData, GameObject messageObject)
	{
		mMessageObject = messageObject;
		WsWebService.RegisterChild(appName, parentApiToken, childName, day, month, year, gender, new WsServiceEventHandler(UIAddChildOnRegisterDone), null);
	}
	
	/// <summary>
	/// Uses the current session's ApiToken and the device id, so a guest or parent login must have
	/// completed first.
	/// </summary>
	public void ConvertGuest(string appName, string childName, int day, int month, int year, string gender, object inUserData, GameObject messageObject)
	{
		mMessageObject = messageObject;
		WsWebService.ConvertGuest(appName, pMacAddress, pParentInfo.ApiToken, childName, day, month, year, gender, new WsServiceEventHandler(UIAddChildOnRegisterDone), null);
	}
	
	/// <summary>
	/// The reply goes to UIRegisterServiceLoginEventHandler.
	/// </summary>
	public void AuthenticateUser(string username, string password, object inUserData, GameObject messageObject)
	{
		mMessageObject = messageObject;
        WsWebService.AuthenticateUser(username, password, new WsServiceEventHandler(UIRegisterServiceLoginEventHandler), null);
	}
	
	/// <summary>
	/// Sends the encrypted device id with the form data, and the reply is handled by
	/// OnRegisterDone.
	/// </summary>
	public void RegisterParent(string appName, string email, string password, string childName, string culture, bool isGuestUserSync, object inUserData, GameObject messageObject, UserPolicy inPolicy = null)
	{
		mMessageObject = messageObject;
		WsWebService.RegisterParent(appName, email, password, childName, culture, pMacAddress, isGuestUserSync, new WsServiceEventHandler(OnRegisterDone), null, inPolicy);
	}
	
	/// <summary>
	/// Packs the five arguments into an ArrayList in the order type, event, progress, object, user
	/// data; receivers read the entries by that position.
	/// </summary>
	public void UiLoginServiceLoginEventHandler(WsServiceType inType, WsServiceEvent inEvent, float inProgress, object inObject, object inUserData)
	{
		System.Collections.ArrayList data = new System.Collections.ArrayList();
		data.Add(inType);
		data.Add(inEvent);
		data.Add(inProgress);
		data.Add(inObject);
		data.Add(inUserData);

		if (inType == WsServiceType.LOGIN_PARENT)
		{
			switch(inEvent)
			{
				case WsServiceEvent.COMPLETE:
				{
					// inObject must be a ParentLoginInfo; the session is stored even when no
					// message object is set.
					mParentInfo = (ParentLoginInfo)inObject;
					if (mMessageObject != null)
					{
						if (mMessageObject != null)
						{
							mMessageObject.SendMessage("OnServiceEvent_LoginParent_Complete", data, SendMessageOptions.DontRequireReceiver);
						}
					}
				}
				break;
				
				case WsServiceEvent.ERROR:
				{
					if (mMessageObject != null)
					{
						mMessageObject.SendMessage("OnServiceEvent_LoginParent_Error", data, SendMessageOptions.DontRequireReceiver);
					}
				}
				break;
			}
		}
		
		// this is for the guest login
		if (inType == WsServiceType.LOGIN_GUEST)
		{
			switch(inEvent)
			{
				case WsServiceEvent.COMPLETE:
				{
					// A guest login stores its result as parent info, so pIsParentLoggedIn becomes
					// true for guests too.
					mParentInfo = (ParentLoginInfo)inObject;
					
					UtDebug.Log("current child data 1111::  COMPLETE " +  (mMessageObject == null) );
					if (mMessageObject != null)
					{
						mMessageObject.SendMessage("OnServiceEvent_LoginGuest_Complete", data, SendMessageOptions.DontRequireReceiver);
						
						// The child login screen is enabled but hidden and disabled, so it
						// receives the child-login replies without being shown.
						UiChildLogIn uiChildLogIn = ObjRefManager.pInstance._UiChildLogIn;
						
						uiChildLogIn.enabled = true;
						uiChildLogIn.SetVisibility(false);
						uiChildLogIn.SetDisabled(true);
						
						// go get the child data from the uiChildLogIn and assign it 
						ChildData childData = new ChildData();
						// Uses the first child in the list, so a guest reply must contain at least
						// one child.
						childData._Info = mParentInfo.ChildList[0];
						uiChildLogIn.pCurrentChildData = childData;
						
						UtDebug.Log("current child data :: "+childData._Info.UserID);
						// route the child login messages to the child login screen
						mMessageObject = uiChildLogIn.gameObject;
						
						// Fakes a LOGIN_UI_CHILD completion with the child's ApiToken as the
						// result and its UserID as user data, the shapes the child handler casts.
						// No web call is made, and this step runs only when a message object was
						// set.
						UIChildLoginServiceEventHandler(WsServiceType.LOGIN_UI_CHILD, inEvent, inProgress, pInstance.pParentInfo.ChildList[0].ApiToken, childData._Info.UserID);
					}
				}
				break;
				
				case WsServiceEvent.ERROR:
				{
					if (mMessageObject != null)
					{
						mMessageObject.SendMessage("OnServiceEvent_LoginGuest_Error", data, SendMessageOptions.DontRequireReceiver);
					}
				}
				break;
			}
		}
		
		if (inType == WsServiceType.LOGOFF_PARENT)
		{
			switch(inEvent)
			{
				case WsServiceEvent.COMPLETE:
				{
					if (mMessageObject != null)
					{
						mMessageObject.SendMessage("OnServiceEvent_LogoffParent_Complete", data, SendMessageOptions.DontRequireReceiver);
					}
					
					// On completion GUI input is turned back on only when a result came back; on
					// error it is always turned back on.
					if (inObject != null)
					{
						GUI.enabled = true;
					}
				}
				break;
				
				case WsServiceEvent.ERROR:
				{
					if (mMessageObject != null)
					{
						mMessageObject.SendMessage("OnServiceEvent_LogoffParent_Error", data, SendMessageOptions.DontRequireReceiver);
					}	
					
					GUI.enabled = true;
				}
				break;
			}		
		}
	}
	
	/// <summary>
	/// Handles a chain of replies. A child login with a token stores the token, requests user info
	/// and then the avatar. A null avatar leads to a default being saved, and AVATAR_SET then asks
	/// for the avatar again.
	/// </summary>
	public void UIChildLoginServiceEventHandler(WsServiceType inType, WsServiceEvent inEvent, float inProgress, object inObject, object inUserData)
	{
		if (inType == WsServiceType.LOGIN_UI_CHILD)
		{
			switch(inEvent)
			{
				case WsServiceEvent.COMPLETE:
				{
					// The user id comes from the user data and must be a string.
					string userID = (string)inUserData;
					if (inObject!= null)
					{
						string token = (string)inObject;
						
						// An empty token skips session setup but still notifies the UI with the
						// empty string.
						if (token != string.Empty)
						{
							// The token is stored in ProductConfig and WsWebService before the
							// follow-up requests below are sent.
							ProductConfig.pToken = token;
							WsWebService.SetToken(token);
							WsWebService.GetUserInfoByApiToken(new WsServiceEventHandler(UserInfo.WsGetEventHandler), null);
							UserInfo.Destroy();
							
							// The userID is passed back as user data, so AVATAR_GET can forward it
							// to SetAvatarData and AVATAR_SET can read it.
							WsWebService.GetAvatarByUserID(userID, new WsServiceEventHandler(UIChildLoginServiceEventHandler), userID);
							CommonInventoryData.Init();
							
							// The only place in this class that sets mIsLoggedIn to true, and only
							// for a non-empty token.
							mIsLoggedIn = true;
							
							mChildID = userID;
						}							
						
						if (mMessageObject != null)
						{
							mMessageObject.SendMessage("OnServiceEvent_LoginChild_Complete", token, SendMessageOptions.DontRequireReceiver);
						}
					}
					else
					{
						if (mMessageObject != null)
						{
							mMessageObject.SendMessage("OnServiceEvent_LoginChild_Complete", string.Empty, SendMessageOptions.DontRequireReceiver);
						}
					}
				}
				break;
				
				case WsServiceEvent.ERROR:
				{
					if (mMessageObject != null)
					{
						mMessageObject.SendMessage("OnServiceEvent_LoginChild_Error", null, SendMessageOptions.DontRequireReceiver);
					}	
				}
				break;
			}
		}		
		else if (inType == WsServiceType.LOGOUT_CHILD)
		{
			switch(inEvent)
			{
				// LOGOUT_CHILD and GET_CHILDLIST replies are accepted but cause no action.
				case WsServiceEvent.COMPLETE:
				{	
				}
				break;
				
				case WsServiceEvent.ERROR:
				{
				}
				break;
			}
		}
		else if (inType == WsServiceType.GET_CHILDLIST)
		{
			switch(inEvent)
			{
				case WsServiceEvent.COMPLETE:
				{
				}
				break;
				
				case WsServiceEvent.ERROR:
				{
				}
				break;
			}
		}
		else if (inType == WsServiceType.AVATAR_GET)
		{
			switch(inEvent)
			{
				case WsServiceEvent.COMPLETE:
				{
					// Make sure we don't go to identify null when getting the avatar data
					if (inObject != null)
					{						
						if (mMessageObject != null)
						{
							mMessageObject.SendMessage("OnServiceEvent_GetAvatarByUserID_Complete", inObject, SendMessageOptions.DontRequireReceiver);
						}
					}
					else
					{
						// The default avatar is saved and its reply returns here as AVATAR_SET,
						// carrying the same user data.
						AvatarData avatarData = AvatarData.CreateDefault();
						WsWebService.SetAvatarData(avatarData, new WsServiceEventHandler(UIChildLoginServiceEventHandler), inUserData);						
					}
				}
				break;
				
				case WsServiceEvent.ERROR:
				{
					if (mMessageObject != null)
					{
						mMessageObject.SendMessage("OnServiceEvent_GetAvatarByUserID_Error", null, SendMessageOptions.DontRequireReceiver);
					}	
				}
				break;
			}
		}
		else if (inType == WsServiceType.AVATAR_SET)
		{
			switch(inEvent)
			{
				case WsServiceEvent.COMPLETE:
				{
					string userID = (string)inUserData;
					if (mMessageObject != null)
					{
						mMessageObject.SendMessage("OnServiceEvent_SetAvatar_Complete", null, SendMessageOptions.DontRequireReceiver);
					}
					
					// Fetches the avatar again with null user data, and the reply returns to the
					// AVATAR_GET branch.
					WsWebService.GetAvatarByUserID(userID, new WsServiceEventHandler(UIChildLoginServiceEventHandler), null);
				}
				break;
				
				case WsServiceEvent.ERROR:
				{					
				}
				break;
			}
		}
	}
	
	/// <summary>
	/// Both outcomes send the same Complete message; receivers tell success from failure by the
	/// payload, which is null on error or when no result came back.
	/// </summary>
	public void OnRegisterDone(WsServiceType inType, WsServiceEvent inEvent, float inProgress, object inObject, object inUserData)
	{
		if (inType == WsServiceType.REGISTER_PARENT)
		{
			switch(inEvent)
			{
				case WsServiceEvent.COMPLETE:
				{
					if (inObject != null)
					{
						if (mMessageObject != null)
						{
							mMessageObject.SendMessage("OnServiceEvent_RegisterParent_Complete", inObject, SendMessageOptions.DontRequireReceiver);
						}
					}
					else
					{
						if (mMessageObject != null)
						{
							mMessageObject.SendMessage("OnServiceEvent_RegisterParent_Complete", null, SendMessageOptions.DontRequireReceiver);
						}
					}
				}
				break;
				
				case WsServiceEvent.ERROR:
				{
					if (mMessageObject != null)   
					{
						mMessageObject.SendMessage("OnServiceEvent_RegisterParent_Complete", null, SendMessageOptions.DontRequireReceiver);
					}	
				}
				break;
			}
		}		
	}	
	
	/// <summary>
	/// A COMPLETE reply with no result sends nothing.
	/// </summary>
	public void UIRegisterServiceLoginEventHandler(WsServiceType inType, WsServiceEvent inEvent, float inProgress, object inObject, object inUserData)
	{
		if (inType == WsServiceType.AUTHENTICATE_USER)
		{
			switch(inEvent)
			{
				case WsServiceEvent.COMPLETE:
				{
					if (inObject != null)
					{
						if (mMessageObject != null)
						{
							mMessageObject.SendMessage("OnServiceEvent_AuthenticateUser_Complete", inObject, SendMessageOptions.DontRequireReceiver);
						}
					}
				}
				break;
				
				case WsServiceEvent.ERROR:
				{
					if (mMessageObject != null)   
					{
						mMessageObject.SendMessage("OnServiceEvent_AuthenticateUser_Error", inObject, SendMessageOptions.DontRequireReceiver);
					}	
				}
				break;
			}
		}
	}
	
	public void UIAddChildOnRegisterDone(WsServiceType inType, WsServiceEvent inEvent, float inProgress, object inObject, object inUserData)
	{
		if (inType == WsServiceType.REGISTER_UI_CHILD || inType == WsServiceType.CONVERT_GUEST)
		{
			switch(inEvent)
			{
				case WsServiceEvent.COMPLETE:
				{
					if (mMessageObject != null)
					{
						// The payload holds [result, service type], so the receiver can tell a new
						// child from a converted guest.
						ArrayList data = new ArrayList();
						data.Add(inObject);
						data.Add(inType);
						
						if (mMessageObject != null)
						{
							mMessageObject.SendMessage("OnServiceEvent_RegisterChild_Complete", data, SendMessageOptions.DontRequireReceiver);
						}	
					}
				}
				break;
				
				case WsServiceEvent.ERROR:
				{
					if (mMessageObject != null)   
					{
						mMessageObject.SendMessage("OnServiceEvent_RegisterChild_Error", null, SendMessageOptions.DontRequireReceiver);
					}	
				}
				break;
			}
		}		
	}
	
	/// <summary>
	/// Only a COMPLETE reply with a result reaches the UI; errors and other events are dropped.
	/// </summary>
	public void RecoverPasswordServiceEventHandler(WsServiceType inType, WsServiceEvent inEvent, float inProgress, object inObject, object inUserData)
	{
		if (inType == WsServiceType.RECOVER_PASSWORD)
		{
			switch(inEvent)
			{
				case WsServiceEvent.COMPLETE:
				{
					if (inObject != null)
					{
						if (mMessageObject != null)
						{
							mMessageObject.SendMessage("OnServiceEvent_RecoverPassword_Complete", inObject, SendMessageOptions.DontRequireReceiver);
						}	
					}					
				}
				break;
				
				default: break;
			}
		}		
	}	
	
	private void SetGameCurrencyServiceEventHandler(WsServiceType inType, WsServiceEvent inEvent, float inProgress, object inObject, object inUserData)
	{
		// Progress and other intermediate events return early before the type check.
		if (inEvent != WsServiceEvent.COMPLETE && inEvent != WsServiceEvent.ERROR)
			return;

		if (inType == WsServiceType.SET_GAME_CURRENCY)
		{
			switch(inEvent)
			{
				case WsServiceEvent.COMPLETE:
				{
					if (mMessageObject != null)
					{
						mMessageObject.SendMessage("OnServiceEvent_SetGameCurrency_Complete", inObject, SendMessageOptions.DontRequireReceiver);
					}				
				}
				break;
				
				case WsServiceEvent.ERROR:
				{
					if (mMessageObject != null)
					{
						mMessageObject.SendMessage("OnServiceEvent_SetGameCurrency_Error", inObject, SendMessageOptions.DontRequireReceiver);
					}	
				}
				break;
			}
		}			
	}

	/// <summary>
	/// Uses the name and password held in pUserName and pPassword; the result is only logged.
	/// </summary>
	public void SendAccountActivationReminder ()
	{
		WsWebService.SendAccountActivationReminder(pInstance.pUserName, pInstance.pPassword, new WsServiceEventHandler(OnSendActivationReminderEventHandler), null);
	}

	public void OnSendActivationReminderEventHandler(WsServiceType inType, WsServiceEvent inEvent, float inProgress, object inObject, object inUserData)
	{
		if (inType == WsServiceType.SEND_ACCOUNT_ACTIVATION_REMINDER)
		{
			switch (inEvent)
			{
				case WsServiceEvent.COMPLETE:
				{
					if (inObject != null)
					{
						UtDebug.Log("SEND_ACCOUNT_ACTIVATION_REMINDER   COMPLeted ");
						ActivationReminderResponse data = (ActivationReminderResponse) inObject;	
						UtDebug.LogWarning("***** ActivationReminderResponse : "+data.ToString());

					}
					else
					{
						Debug.LogError("SEND_ACCOUNT_ACTIVATION_REMINDER   COMPLeted ......  inObject = NULL");
					}
				}
				break;
				
				case WsServiceEvent.ERROR:
				{
					Debug.LogError("SEND_ACCOUNT_ACTIVATION_REMINDER   ERROR ...");
				}
				break;
				
			}
		}
	}
	
	/// <summary>
	/// Removes the dialog from the last ShowOkMessageDialog and clears exclusive UI mode,
	/// optionally making the given interface exclusive.
	/// </summary>
	public static void DestroyGenericDB(UiInterface exclusiveInterface = null)
	{
		GameObject.Destroy(mGenericDB);

		UiInterface.SetExclusive(exclusiveInterface, null);
	}

	/// <summary>
	/// Creates the dialog from the "PfUiGenericDB" resource, sets its text, button visibility and
	/// OK message, then makes it the exclusive interface with the game's mask texture until
	/// DestroyGenericDB runs.
	/// </summary>
	public void ShowOkMessageDialog(string displayMsg, string okMsg, GameObject messageObject)
	{
		mGenericDB = (GameObject)(GameObject.Instantiate((GameObject)RsResourceManager.LoadAssetFromResources("PfUiGenericDB")));
		
		mGenericDBScript = mGenericDB.GetComponent<UiGenericDB>();
		mGenericDBScript.SetText(displayMsg, false);
		mGenericDBScript._MessageObject = messageObject;
		mGenericDBScript.SetButtonVisibility(false, false, true, false);
		mGenericDBScript._OKMessage = okMsg;
		
		UiInterface.SetExclusive(mGenericDBScript, GameSettings.pInstance._MaskTexture);
	}

	[HideInInspector]
	public UserAgreement mUserAgreement = new UserAgreement();
}
