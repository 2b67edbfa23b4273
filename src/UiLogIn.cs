/*
 * Drives the parent login screen and keeps login state that other screens read through static
 * properties: user name, password, locale, guest flag and a device identifier. Start registers the
 * instance with ObjRefManager, initializes ProductConfig, and on Android replaces the default
 * locale and device id before pulling the register, child-login and authorize screens from
 * ObjRefManager. ServiceLoginEventHandler receives web-service results: a successful parent login
 * writes PlayerPrefs flags, passes the parent info to the child-login screen and marks
 * LoginManager logged in. Failures show an OK dialog through ShowDB, and closing it reaches
 * OnDBClose, which re-enables this screen and the register screen.
 */
using System;
using UnityEngine;

public class UiLogIn : UiInterface
{
    #region PROPERTIES - PUBLIC

    /// <summary>
    /// Static, so the values outlive any one instance and are shared with every reader of pUserName
    /// and pPassword.
    /// </summary>
    private static string	mUserName	= string.Empty;
	private static string	mPassword	= string.Empty;
    
    private UiChildLogIn	_ChildLoginUI;
    private UiRegister		_RegisterUI;
    private UiAddChild		_AddChildUi;
    private UiAuthorize		_Authorize;
    
    public LoginStrings		_Strings;
    public UiItem			mBtnBack;
    
    /// <summary>
    /// Stays "en-US" unless Start runs on Android, where it is replaced by the device locale.
    /// </summary>
    private static string	mLocale = "en-US";
    private static bool		mIsGuestUser = false;
    
    /// <summary>
    /// On Android Start replaces this with the encrypted value from GetUniqueId; on other platforms
    /// this default is what pMacAddress returns.
    /// </summary>
    private static string	mMacAddress = "KAI_MAC_03";

    /// <summary>
    /// PlayerPrefs keys: a successful login sets _LoggedInBefore to 1 the first time and writes -1
    /// under _PlayedAsGuest every time.
    /// </summary>
    public const string _LoggedInBefore = "LOGGED_IN_BEFORE";
    public const string _PlayedAsGuest = "PLAYED_AS_GUEST";

    /// <summary>
    /// Numbering starts at 1, so TYPE_II is 2 and TYPE_III is 3, and a default value of 0 matches
    /// no named member.
    /// </summary>
    public enum PlayAsGuestType
    {
        TYPE_I = 1,
        TYPE_II,
        TYPE_III
    }

    public static string pParentAPIKey;
    public static ChildData pCurrentChildData;

    /// <summary>
    /// Set in Start, so pInstance is null until this component has started.
    /// </summary>
    private static UiLogIn mInstance;
    public static UiLogIn pInstance
    {
        get
        {
            return mInstance;
        }
    }

    public static string pLocale
    {
        get
        {
            return mLocale;
        }
    }

    public static string pUserName
    {
        get
        {
            return mUserName;
        }
        set
        {
            mUserName = value;
        }
    }

    public static string pPassword
    {
        get
        {
            return mPassword;
        }
        set
        {
            mPassword = value;
        }
    }

    public static bool pIsGuestUser
    {
        get
        {
            return mIsGuestUser;
        }
    }

    public static string pMacAddress
    {
        get
        {
            return mMacAddress;
        }
    }

    /// <summary>
    /// Value of the Max Number of Characters for the EMAIL TEXTBOX.
    /// </summary>
    public int _EmailMaxCharCount = 30;

    /// <summary>
    /// Value of the Max Number of Characters for the PASSWORD TEXTBOX.
    /// </summary>
    public int _PasswordMaxCharCount = 20;

    public UiToggleButton mBtnRememberMe;

    public static GameObject mTextDB;
    #endregion


    override public void Start()
    {
        base.Start();

        mInstance = this;
        ObjRefManager.pInstance._UiLogIn = this;
        // ProductConfig must be initialized before GetUniqueId below, which reads its API key and
        // secret.
        ProductConfig.Init();
        if (Application.platform == RuntimePlatform.Android)
        {
            mLocale = UtUtilities.GetLocaleLanguageV2();
            mMacAddress = GetUniqueId();

            UtDebug.Log("Locale string : " + mLocale);
            

        }

        // The login handler and OnDBClose use _RegisterUI without a null check, so the register
        // screen must be registered in ObjRefManager before this Start runs.
        _RegisterUI		= ObjRefManager.pInstance._UiRegister;
        _ChildLoginUI	= ObjRefManager.pInstance._UiChildLogIn;
        _Authorize		= ObjRefManager.pInstance._UiAuthorize;

    }
    

    void ProcessDroidBackBtnClick()
    {
        // Acts only while the back button is visible and this screen holds the global exclusive
        // focus, so the hardware back key does nothing when another dialog owns input.
        if (mBtnBack.IsVisible() && _GlobalExclusiveInt == this)//check input just for back in login page
            ProcessClicked(mBtnBack);

    }

    #region CHILD LOGIN

    private string GetUniqueId()
    {
        // Concatenates the API key with the device id and encrypts the result with TripleDES keyed
        // by the product secret.
        string encryptedString = TripleDES.EncryptUnicode(ProductConfig.pApiKey + UtUtilities.GetUniqueID(), ProductConfig.pSecret);
        return encryptedString;
    }

    #endregion

    #region WEB SERVICE

    /// <summary>
    /// Handles the results of the parent login and log off web service calls.
    /// </summary>
    /// <param name="inType">WsServiceType</param>
    /// <param name="inEvent">Status</param>
    /// <param name="inProgress">progress</param>
    /// <param name="inObject">Object returned from the service</param>
    /// <param name="inUserData">Data sent by the service caller</param>

	public void ServiceLoginEventHandler(WsServiceType inType, WsServiceEvent inEvent, float inProgress, object inObject, object inUserData)
	{
		UtDebug.Log(" Login Info: "+inType+ " EVENT: "+inEvent+ " Progress: "+inProgress);

		switch (inType)
		{
		case WsServiceType.LOGIN_PARENT:
		{
			switch (inEvent)
			{
			case WsServiceEvent.COMPLETE: // The website Authenticate service call has completed successfully.
			{
				// The completed result is stored on LoginManager first, so a null object is
				// detected below through that stored value.
				LoginManager.pInstance.pParentInfo = (ParentLoginInfo)inObject;
				if (LoginManager.pInstance.pParentInfo != null)
				{
					switch (LoginManager.pInstance.pParentInfo.LoginStatus)
					{
					case MembershipUserStatus.Success:
					{

						_RegisterUI.SetDisabled(false);

						_RegisterUI.enabled = false;
						// A missing key reads as 0, meaning no earlier successful login; it is
						// then set to 1 once and left alone afterward.
						int loggedInBefore = PlayerPrefs.GetInt(_LoggedInBefore, 0);
						if (loggedInBefore == 0)
							PlayerPrefs.SetInt(_LoggedInBefore, 1);
						PlayerPrefs.SetInt(_PlayedAsGuest, -1);
						if (_ChildLoginUI != null)
						{
							// Null-checked because the child-login screen may not have been
							// registered in ObjRefManager.
							_ChildLoginUI.OnParentLogin(LoginManager.pInstance.pParentInfo);

						}
						UiCursorManager.SetDefaultCursor();
						LoginManager.pInstance.pIsLoggedIn = true;
					}
					break;
					case MembershipUserStatus.InvalidPassword:
					{
						// ShowDB passes this object, so closing the dialog reaches this class's
						// OnDBClose.
						ShowDB(GetStrings()._ParentLoginFailed.GetLocalizedString() , this.gameObject);
					}
					break;
					case MembershipUserStatus.InvalidUserName:
					{
						ShowDB(GetStrings()._ParentLoginFailed.GetLocalizedString() , this.gameObject);
					}
					break;
					// Any other status changes nothing, leaving the screen in whatever state it
					// was in.
					default:break;

					}

				}
				else
				{
					// A null result re-enables the screen and resets the cursor without showing a
					// dialog.
					UiCursorManager.SetDefaultCursor();
					this.SetDisabled(false);
					Debug.LogError("WEB SERVICE CALL LoginParent reture NULL!!!");
				}
			}
			break;
			case WsServiceEvent.ERROR: // An error has occured during the attempt to Authenticate using the website service call.
			{
				this.SetDisabled(false);
				UiCursorManager.SetDefaultCursor();
				Debug.LogError("WEB SERVICE CALL LoginParent FAILED!!!");
			}
			break;
			}
		}
		break;
		case WsServiceType.LOGOFF_PARENT:
		{
			switch (inEvent)
			{
			case WsServiceEvent.COMPLETE: // The website logOff service call has completed successfully.
			{
				if (inObject != null)
				{
					// GUI input is turned back on only when logoff returned a non-null object, and
					// always on error.
					GUI.enabled = true;
				}
			}
			break;
			case WsServiceEvent.ERROR: // An error has occured during the attempt to logOff using the website service call.
			{
				GUI.enabled = true;
				UtDebug.LogError("WEB SERVICE CALL LogOffParent FAILED!!!");
			}
			break;
			}
		}
		break;
		case WsServiceType.AUTH_GET_TYPE:
		{

			// This service's result is only logged; no state changes.
			if (inEvent == WsServiceEvent.COMPLETE && inObject != null)
			{
				Debug.Log(" XXXXXXXXXXXXXX "+(string)inObject);
			}

		}break;
		}

       
    }

    void OnEnable()
    {
        // Re-enables input every time the component is enabled, undoing any SetDisabled(true) left
        // from before.
        SetDisabled(false);
    }

    #endregion

    #region WEB SERVICE CALL BACK FUNCTIONS
	
	public static void ShowDB(string inMessage, GameObject inCallbackObj)
	{
		// The callback method name OnDBClose is sent along with inCallbackObj, so any object
		// passed here defines OnDBClose, as both screens in this document do.
		LoginManager.pInstance.ShowOkMessageDialog(inMessage, "OnDBClose", inCallbackObj);
	}


	public void OnDBClose()
	{
		LoginManager.DestroyGenericDB(null);
		this.SetDisabled(false);
		_RegisterUI.SetDisabled(false);

	}

	public static LoginStrings  GetStrings()
	{
		// Reads the table held by LoginManager, not this class's _Strings field.
		return LoginManager.pInstance._Strings;
	}

	public void ShowChildLoginUI(bool isShown)
	{
		_ChildLoginUI.SetVisibility(isShown);
	}

    public void ShowAuthorizeUI(bool isShown)
    {
        _Authorize.SetVisibility(isShown);
    }

    public void ShowRegisterUI(bool isShown)
	{
		_RegisterUI.SetVisibility(isShown);
	}

	public void ShowRegisterUI(bool isShown, bool showRegister)
	{
		_RegisterUI.SetRegisterPageVisible(isShown, showRegister);
	}

	public override void SetVisibility(bool t)
	{
		base.SetVisibility(t);
	
		if (t == true)
            SetExclusive(this , GameSettings.pInstance._MaskTexture);
    }

    #endregion
    public void OnDisable()
	{
		ClearAllText();
		SetExclusive(null , null);
	}

	public void ClearAllText()
	{


	}
  
}
