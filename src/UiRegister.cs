/*
 * Drives the parent register/login screen, with Register and Login tabs, a guest button and
 * service callbacks. Clicks reach ProcessClicked, which checks input and starts requests on the
 * LoginManager singleton, passing this gameObject so the OnServiceEvent_* handlers get the
 * results. A successful registration saves the credentials and then logs in. A successful login
 * passes the parent info to the child-login screen. Guest visits are counted in the
 * PLAYED_AS_GUEST preference, and remembered credentials are loaded whenever the screen is shown.
 * Start must run after Initialize, which caches every item the other methods use.
 */
using System;
using System.Collections;
using System.Text;
using UnityEngine;

/// <summary>
/// UiRegister, this class is responsible for registering and logging in a parent.
/// </summary>
public class UiRegister : UiInterface
{
    //Constants
    public const string GUESTNAME = "Guest";
    /// <summary>
    /// Public so other code can read or set the Remember Me state; it is ticked when remembered
    /// credentials are loaded.
    /// </summary>
    public UiToggleButton mBtnRememberMe;
    /// <summary>
    /// Plain UiItem references looked up by name in Initialize. The two tabs are cast to
    /// UiToggleButton and the register password to UiPasswordBox where that is needed.
    /// </summary>
    private UiItem mTxtEmail, mTxtPassword, mTxtPlayerFirstName, mRegisterTab, mLoginTab, mRegisterPage, mLoginPage;
    private UiInterface mMasterUI;
    /// <summary>
    /// Static, so the value is shared by every instance of this screen.
    /// </summary>
    private static ParentLoginInfo mParentInfo;
    /// <summary>
    /// Static flag checked and cleared in ProcessSuccessfulLogin. SetVisibility(true) also resets
    /// it, so it only holds while the screen is hidden.
    /// </summary>
    public static bool _FromPlayBtn = false;
    /// <summary>
    /// Static holders for the remembered credentials decrypted in SetVisibility(true). They are
    /// never null, because a null result is replaced with an empty string.
    /// </summary>
    private static String mUserName = String.Empty;
    private static String mPassword = String.Empty;
    private UiEditBox mTxtEmailLogin;
    private UiPasswordBox mTxtPasswordLogin;
    private UiItem mBtnRegister;
    private UiToggleButton mBtnSync;
    private UiToggleButton mBtnTermsAndCondition;

    // REGISTER
    public int _MinParentAge = 13;
    /// <summary>
    /// Localized text shown in a dialog when BtnWhyRegister or TxtWhyRegister is clicked.
    /// </summary>
    public LocaleString _WhyRegister = new LocaleString("Registering Hyper Blast allows you to have up to six different players playing the game and allows you to transfer the coins they earned online to our kid-friendly online world.");

    /**
	 * Initialize UI
	 */
    public override void Initialize()
    {
        // The base class must set up first, because the FindItem lookups below depend on it.
        base.Initialize();
        mTxtEmail = FindItem("TxtEditParentName");
        mTxtPassword = FindItem("TxtEditPassword");
        mTxtPlayerFirstName = FindItem("TxtEditPlayerFirstName");
        mRegisterTab = FindItem("BtnRegisterTab");
        mLoginTab = FindItem("BtnLoginTab");
        mRegisterPage = FindItem("RegisterPage");
        mLoginPage = FindItem("LoginPage");
        // These casts need the scene items to be of the right control types; a mismatch throws an
        // invalid cast during Initialize.
        mTxtEmailLogin = (UiEditBox)FindItem("TxtEditEmailLogin");
        mTxtPasswordLogin = (UiPasswordBox)FindItem("TxtEditPasswordLogin");
        mBtnRememberMe = (UiToggleButton)FindItem("BtnRememberMe");
        mBtnSync = (UiToggleButton)FindItem("BtnSync");
        mBtnTermsAndCondition = (UiToggleButton)FindItem("BtnTermsAndCondition");
        // Sync and terms start unticked. With terms unticked, Update keeps the Register button
        // disabled until the user ticks it.
        mBtnSync.SetStateUp(false);
        mBtnTermsAndCondition.SetStateUp(false);
        // Caps the login password at 20 characters, the same limit Start sets on the register
        // password.
        mTxtPasswordLogin.SetMaxNumCharacters(20);
        mBtnRegister = FindItem("BtnRegister");

    }
    
    public override void Start()
    {
        base.Start();
        
        // Registers this instance globally. Several callbacks reach it through
        // ObjRefManager._UiRegister instead of this, so the instance must exist before any login
        // or registration returns.
        ObjRefManager.pInstance._UiRegister = this;
        ((UiPasswordBox)mTxtPassword).SetMaxNumCharacters(20);
        // Both calls blank the same three register fields, so the screen starts empty whatever
        // text the prefab held.
        ClearAllText();
        Reset();
        // Simulates a click so the Register tab, its page and the sync toggle start in the same
        // state a user click would give.
        ProcessClicked(mRegisterTab);

        // if user is choosing to reg as a separate parent account
        if (LoginManager.pInstance.CheckGuestAccountSynchedStatus())
        {
            // Once a guest account has been synced, the guest button is hidden on whichever page
            // is visible.
            DisableGuest();
        }
    }
    
    public override void Update()
    {
        base.Update();
        // Recomputed every frame, so the Register button follows the fields as the user types.
        bool inputComplete = false;

        if (mTxtEmail != null
            && mTxtPassword != null
            && mTxtPlayerFirstName != null
            && !String.IsNullOrEmpty(mTxtEmail.GetText())
            && !String.IsNullOrEmpty(mTxtPassword.GetText())
            && !String.IsNullOrEmpty(mTxtPlayerFirstName.GetText()))
        {
            inputComplete = true;
        }

        if (mBtnRegister != null)
        {
            // The button is enabled only when the terms toggle is ticked and email, password and
            // first name are all non-empty. For example, all three filled but terms unticked gives
            // SetDisabled(true).
            mBtnRegister.SetDisabled(!mBtnTermsAndCondition.IsUp() || !inputComplete);
        }
    }
    
    public void Reset()
    {
        // Each field is null-checked here, unlike ClearAllText, so Reset also works before
        // Initialize has found the items.
        if (mTxtEmail != null)
        {
            mTxtEmail.SetText(String.Empty);
        }
        if (mTxtPassword != null)
        {
            mTxtPassword.SetText(String.Empty);
        }
        if (mTxtPlayerFirstName != null)
        {
            mTxtPlayerFirstName.SetText(String.Empty);
        }
    }
    
    public override void ProcessClicked(UiItem inItem)
    {
        // The base handler runs before the name dispatch below. Only the first matching name is
        // handled, and unknown names do nothing more.
        base.ProcessClicked(inItem);
        string name = inItem.GetName();

        if (name == "BtnClose")
        {
            // When a master UI opened this screen, closing hands control back to it and clears the
            // reference. Otherwise the main login UI is re-enabled.
            if (mMasterUI != null)
            {
                mMasterUI.enabled = true;
                mMasterUI.Show(true);                
                mMasterUI = null;
            }
            else
            {
                UiLogIn.pInstance.enabled = true;
            }

            UiLogIn.pInstance.ShowRegisterUI(false);
            // Undoes any earlier DisableGuest or login-tab lock, so the next opening starts with
            // both usable.
            mLoginTab.SetDisabled(false);
            mRegisterPage.FindChildItem("BtnGuest").SetDisabled(false);
        }

        else if (name == "BtnRegister")
        {
            if (Application.internetReachability != NetworkReachability.NotReachable)
            {
                // The screen is disabled before validation. Each failed check returns early and
                // shows a dialog whose close path can re-enable it.
                SetDisabled(true);

                if (!UtUtilities.IsValidEmail(mTxtEmail.GetText()))
                {

                    UiLogIn.ShowDB(LoginManager.pInstance._Strings._InvalidEmail.GetLocalizedString(), gameObject);

                    return;
                }
                else
                {

                    String parentEmail = mTxtEmail.GetText();
                    String parentPassword = mTxtPassword.GetText();
                    String playerFirstName = mTxtPlayerFirstName.GetText();

                    // Splitting on a space finds multi-word names. "Ann Lee" gives 2 parts and is
                    // rejected, and so does "Ann " because it gives "Ann" and an empty part.
                    String[] firstNameSplit = playerFirstName.Split(new char[]{' '});
                    
                    // check that player First Name is eligible
                    if (String.IsNullOrEmpty(playerFirstName) || firstNameSplit.Length > 1)
                    {
                        UiLogIn.ShowDB(LoginManager.pInstance._Strings._InvalidPlayerName.GetLocalizedString(), gameObject);
                        return;
                    }

                    String pw = parentPassword;
                    // Passwords shorter than 6 characters are rejected on the device before any
                    // request, e.g. "abc12" (5) fails and "abc123" (6) passes.
                    if (pw == null || pw.Length < 6)
                    {
                        UiLogIn.ShowDB(LoginManager.pInstance._Strings._InvalidPasswordLength.GetLocalizedString(), gameObject);
                        return;
                    }


                    // Set up UserPolicy
                    UserPolicy userPolicy = null;
                    // The policy is sent only when the terms toggle is ticked; otherwise null is
                    // passed. Update already keeps the button disabled in that case.
                    if (mBtnTermsAndCondition.IsUp())
                    {
                        userPolicy = new UserPolicy();
                        userPolicy.PrivacyPolicy = true;
                        userPolicy.TermsAndConditions = true;
                    }


                    // The sync toggle's state tells the registration whether to carry over guest
                    // data. The result returns to OnServiceEvent_RegisterParent_Complete on this
                    // gameObject.
                    LoginManager.pInstance.RegisterParent(LoginManager.pInstance.pProductName, parentEmail, parentPassword, playerFirstName, LoginManager.pInstance.pLocale, mBtnSync.IsUp(), null, gameObject, userPolicy);
                }
            }
            else
            {
                GameUtilities.Alert(LoginManager.pInstance._Strings._NoNetworkTitleMsg.GetLocalizedString(), LoginManager.pInstance._Strings._NoNetworkMsg.GetLocalizedString());
            }
        }
        else if (name == "TxtRememberMe")
        {
            // Clicking the label flips the checkbox, just as clicking the toggle itself does.
            mBtnRememberMe.SetStateUp(!mBtnRememberMe.IsUp());            
        }
        else if (name == "BtnWhyRegister" || name == "TxtWhyRegister")
        {
            UiLogIn.ShowDB(_WhyRegister.GetLocalizedString(), gameObject);
        }

        else if (name == "BtnRegisterTab")
        {
            // The active tab is made non-interactive so it cannot be re-clicked, and the other tab
            // becomes clickable again.
            inItem.SetInteractive(false);
            mLoginTab.SetInteractive(true);
            ((UiToggleButton)mRegisterTab).SetStateUp(true);
            ((UiToggleButton)mLoginTab).SetStateUp(false);
            mRegisterPage.SetVisibility(true);
            mLoginPage.SetVisibility(false);

            // The guest-sync preselection only applies to a device that has not yet synced a guest
            // account.
            bool hasCheckedSyncStatus = LoginManager.pInstance.CheckGuestAccountSynchedStatus();

            bool playingAsGuest = false;
            if (hasCheckedSyncStatus)
            {
                playingAsGuest = false;
            }
            else
            {
                // Any positive guest count means the device has played as guest. A count of 0, or
                // the -1 written after a parent login, leaves sync unticked.
                playingAsGuest = (PlayerPrefs.GetInt("PLAYED_AS_GUEST", 0) > 0);
            }

            UiItem synctext = FindItem("TxtSync");
            if (synctext != null)
            {
                synctext.SetVisibility(false);
            }

            // The sync state is set from guest history but the toggle and its label stay hidden,
            // so the user cannot change it on this tab.
            mBtnSync.SetStateUp(playingAsGuest);
            mBtnSync.SetVisibility(false);
            
            // if user is choosing to reg as a separate parent account
            if (hasCheckedSyncStatus)
            {
                DisableGuest();
            }
           


        }
        else if (name == "BtnLoginTab")
        {
            // Mirrors the Register tab branch: it swaps the tab states and page visibility, then
            // hides the guest button if a guest account is already synced.
            inItem.SetInteractive(false);
            mRegisterTab.SetInteractive(true);
            ((UiToggleButton)mRegisterTab).SetStateUp(false);
            ((UiToggleButton)mLoginTab).SetStateUp(true);
            mLoginPage.SetVisibility(true);
            mRegisterPage.SetVisibility(false);

            // if user is choosing to reg as a separate parent account
            if (LoginManager.pInstance.CheckGuestAccountSynchedStatus())
            {
                DisableGuest();
            }
        }
        else if (name == "BtnGuest")
        {
            // PLAYED_AS_GUEST counts guest visits: -1 means a parent has logged in. Values up to 2
            // are incremented, e.g. 0→1 and 2→3. At 3 or more it resets to 1 and shows the
            // register page, and -1 becomes 1.
            int played = PlayerPrefs.GetInt("PLAYED_AS_GUEST", 0);
            if (played != -1)
            {
                if (played == 0 || played <= 2)
                {
                    played++;
                    PlayerPrefs.SetInt("PLAYED_AS_GUEST", played);
                }
                else if (played >= 3)
                {
                    PlayerPrefs.SetInt("PLAYED_AS_GUEST", 1);
                    mRegisterPage.SetVisibility(true);
                    mLoginPage.SetVisibility(false);
                }
            }
            else if (played == -1)
            {
                PlayerPrefs.SetInt("PLAYED_AS_GUEST", 1);
            }
            

            // The screen is hidden and locked with a loading cursor before the request, because
            // the result comes back later.
            SetDisabled(true);
            SetVisibility(false);
            UiCursorManager.SetCursor("Loading", true);
            GameSettings.pInstance.InitializeLoadingGear();

            if (UtUtilities.IsConnectedToWWW())
            {
                // With GDPR enabled, the user agreement is checked first, and its result goes to
                // the LoginManager's login event handler instead of a direct guest login.
                if (LoginManager.pInstance._EnableGDPR)
                {
                    // set callback values
                    LoginManager.pInstance.mUserAgreement.pUI = this;
                    LoginManager.pInstance.SetMessageObject(gameObject);
                    LoginManager.pInstance.mUserAgreement.CheckUserAgreement(
                        LoginManager.pInstance.pProductName,
                        LoginManager.pInstance.pMacAddress,
                        LoginManager.pInstance.pLocale,
                        LoginManager.pInstance.UiLoginServiceLoginEventHandler,
                        null
                        );
                }
                else
                {

                    LoginManager.pInstance.LoginGuest(LoginManager.pInstance.pProductName, LoginManager.pInstance.pMacAddress, gameObject);
                }
            }
            else
            {
                // With no connection, the title screen's PlayGame starts directly without any
                // guest login.
                PlayGame();
            }
        }
        else if (name == "BtnLogin")
        {
            if (Application.internetReachability != NetworkReachability.NotReachable)
            {
                if (UtUtilities.IsValidEmail(mTxtEmailLogin.GetText()))
                {
                    // The credentials are stored on LoginManager first, because saving, deleting
                    // and LoginParent all read them from there.
                    LoginManager.pInstance.pUserName = mTxtEmailLogin.GetText();
                    LoginManager.pInstance.pPassword = mTxtPasswordLogin.GetText();

                    // Remember Me ticked saves the credentials for the next SetVisibility(true) to
                    // load, and unticked deletes any saved copy.
                    if (mBtnRememberMe.IsUp())
                    {                        
                        LoginManager.pInstance.SaveUserCredentials();
                    }
                    else
                    {                        
                        LoginManager.pInstance.DeleteUserCredentials(true);
                    }
                 
                    SetDisabled(true);
                    UiCursorManager.SetCursor("Loading", true);

                    LoginParent(LoginManager.pInstance.pUserName, LoginManager.pInstance.pPassword);

                    //Store the value of the flag LOGGED_IN_BEFORE
                    PlayerPrefs.SetInt("LOGGED_IN_BEFORE", 1);

                }
                else
                {
                    // An invalid email disables the screen and shows a dialog without sending any
                    // request.
                    SetDisabled(true);
                    UiLogIn.ShowDB(LoginManager.pInstance._Strings._InvalidEmail.GetLocalizedString(), gameObject);
                }
            }
            else
            {
                GameUtilities.Alert(LoginManager.pInstance._Strings._NoNetworkTitleMsg.GetLocalizedString(), LoginManager.pInstance._Strings._NoNetworkMsg.GetLocalizedString());
            }
           
        }
        else if (name == "TxtSync")
        {
            // The hidden sync toggle can still be flipped by clicking its label.
            mBtnSync.SetStateUp(!mBtnSync.mIsUp);
        }

        else if (name == "TxtTermsAndCondition")
        {
            UtDebug.Log("TermsAndCondition clicked");
            // Opens the terms URL held by LoginManager outside the game; the screen state is
            // unchanged.
            Application.OpenURL(LoginManager.pInstance._TermsAndConditionsURL);
        }

        else if (name == "TxtPrivacyPolicy")
        {
            UtDebug.Log("Privacy Policy clicked");
            Application.OpenURL(LoginManager.pInstance._PrivacyPolicyURL);
        }

    }

    public void LoginParent(string userName, string password)
    {
        // Same routing as the guest path: with GDPR on, the agreement check runs first and its
        // handler goes on with the login. Otherwise LoginParent is called directly, with an empty
        // string for its third argument in both cases.
        if (LoginManager.pInstance._EnableGDPR)
        {
            // set callback values
            LoginManager.pInstance.mUserAgreement.pUI = this;
            LoginManager.pInstance.SetMessageObject(gameObject);
            LoginManager.pInstance.mUserAgreement.CheckUserAgreement(
                userName,
                password,
                string.Empty,
                LoginManager.pInstance.pLocale,
                LoginManager.pInstance.UiLoginServiceLoginEventHandler,
                null
                );
        }
        else
        {
            LoginManager.pInstance.LoginParent(userName, password, string.Empty, LoginManager.pInstance.pLocale, null, gameObject);
        }
    }

    public void OnServiceEvent_RegisterParent_Complete(object inObject)
    {
        // A null result is only logged, and the screen is re-enabled so the user can try again.
        if (inObject == null)
        {
            SetDisabled(false);
            Debug.LogError("======= Problem Problem Problem ============");
            return;
        }

        // check reg was successful
        RegistrationResult result = ((RegistrationResult)inObject);

        if (result.Status == MembershipUserStatus.Success)
        {
            UtDebug.LogError("@@@@@@@@@ Parent Registration Completer Successfully !!!");
            SetDisabled(false);

            // set them to automatically become registered parent of player

            LoginManager.pInstance.pUserName = mTxtEmail.GetText();
            LoginManager.pInstance.pPassword = mTxtPassword.GetText();
            LoginManager.pInstance.SaveUserCredentials();

            // A per-user preference key, the user name followed by REG_PARENT, marks this account
            // as registered on the device.
            PlayerPrefs.SetInt(LoginManager.pInstance.pUserName + "REG_PARENT", 1);

            // if user is choosing to sync the guest data, the key should match guest username
            if (mBtnSync.IsUp())
            {
                // This device-wide flag is what CheckGuestAccountSynchedStatus-driven code then
                // uses to hide the guest button.
                PlayerPrefs.SetInt("IS_GUEST_ACCOUNT_SYNCED", 1);
            }


            UtDebug.Log(LoginManager.pInstance.pUserName + "REG_PARENT");
            UtDebug.Log(PlayerPrefs.GetInt(LoginManager.pInstance.pUserName + "REG_PARENT", 1));

            // The dialog names OnRegisterChildCompleted as its close callback on this gameObject,
            // so renaming that method would break the login that follows registration.
            LoginManager.pInstance.ShowOkMessageDialog(LoginManager.pInstance._Strings._RegisterSuccessfulMsg.GetLocalizedString(), "OnRegisterChildCompleted", gameObject);
        }
        else
        {
            switch (result.Status)
            {
                // Each failure status shows its own localized message and closes through
                // OnDBClose, which re-enables the screen.
                case MembershipUserStatus.InvalidUserName:
                    {
                        LoginManager.pInstance.ShowOkMessageDialog(LoginManager.pInstance._Strings._InvalidUserName.GetLocalizedString(), "OnDBClose", gameObject);
                    }
                    break;
                case MembershipUserStatus.InvalidPassword:
                    {
                        LoginManager.pInstance.ShowOkMessageDialog(LoginManager.pInstance._Strings._InvalidPassword.GetLocalizedString(), "OnDBClose", gameObject);
                    }
                    break;
                case MembershipUserStatus.InvalidEmail:
                    {
                        LoginManager.pInstance.ShowOkMessageDialog(LoginManager.pInstance._Strings._InvalidEmail.GetLocalizedString(), "OnDBClose", gameObject);
                    }
                    break;
                case MembershipUserStatus.DuplicateUserName:
                    {
                        LoginManager.pInstance.ShowOkMessageDialog(LoginManager.pInstance._Strings._DuplicateUserName.GetLocalizedString(), "OnDBClose", gameObject);
                    }
                    break;
                case MembershipUserStatus.DuplicateEmail:
                    {
                        // failed cos email is in use! we make another post request to authentica
                        // Authenticate User before logging in the second time
                        if (Application.internetReachability != NetworkReachability.NotReachable)
                        {

                            // A duplicate email is treated as a possible existing account: the
                            // entered credentials are checked, and
                            // OnServiceEvent_AuthenticateUser_Complete decides whether to log in
                            // or report the duplicate.
                            LoginManager.pInstance.AuthenticateUser(mTxtEmail.GetText(), mTxtPassword.GetText(), null, gameObject);

                        }
                        else
                        {
                            GameUtilities.Alert(LoginManager.pInstance._Strings._NoNetworkTitleMsg.GetLocalizedString(), LoginManager.pInstance._Strings._NoNetworkMsg.GetLocalizedString());
                        }

                    }
                    break;
                default:
                    {
                        LoginManager.pInstance.ShowOkMessageDialog(LoginManager.pInstance._Strings._Error.GetLocalizedString(), "OnDBClose", gameObject);
                    }
                    break;
            }
        }
    }

    private void OnRegisterChildCompleted()
    {
        // The success dialog is destroyed first, then the screen is locked while the login runs.
        LoginManager.DestroyGenericDB(null);

        SetDisabled(true);

        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            // The login goes through the registered instance, using the credentials saved in
            // OnServiceEvent_RegisterParent_Complete. When offline, nothing is sent and the screen
            // stays disabled.
            ObjRefManager.pInstance._UiRegister.LoginParent(LoginManager.pInstance.pUserName, LoginManager.pInstance.pPassword);
        }
    }

    public void OnServiceEvent_LoginGuest_Complete(object inObject)
    {
        // The parent info filled by the guest login is read from LoginManager; inObject is not
        // used.
        if (LoginManager.pInstance.pParentInfo != null && LoginManager.pInstance.pParentInfo.ChildList != null)
        {
            UtDebug.LogError("logginhg as guest:: " + !(LoginManager.pInstance.pParentInfo.ChildList == null) + "    kkkk    " + LoginManager.pInstance.pParentInfo.ChildList.Length);
        }

        if (LoginManager.pInstance.pParentInfo != null)
        {

            if (LoginManager.pInstance.pParentInfo.LoginStatus == MembershipUserStatus.Success)
            {
                // check If As Guest Is unauthorised status or not
                bool? unAuthorized = LoginManager.pInstance.pParentInfo.UnAuthorized;
                // A missing UnAuthorized value counts as authorized (false).
                bool isUnAuthorized = (unAuthorized != null) ? (bool)unAuthorized : false;
                LoginManager.pInstance._IsUnauthorizedUser = isUnAuthorized;

                UtDebug.LogError("LoginManager.pInstance.pParentInfo  " + LoginManager.pInstance.pParentInfo.UserName + "ID :: " + LoginManager.pInstance.pParentInfo.UserID);

                bool? isSendActivationReminder = LoginManager.pInstance.pParentInfo.SendActivationReminder;
                // A missing SendActivationReminder value counts as false, so a reminder is sent
                // only when both flags are explicitly true.
                bool showActivatonReminder = (isSendActivationReminder != null) ? (bool)isSendActivationReminder : false;

                // if account is inauthorized, send an activation reminder if SendActivationReminder is true
                if (LoginManager.pInstance._IsUnauthorizedUser && showActivatonReminder)
                {
                    LoginManager.pInstance.SendAccountActivationReminder();
                }
                // This marks that the guest path completed, and ProcessSuccessfulLogin clears it
                // again on a parent login.
                LoginManager.pInstance._IsPlayAsGuestChecked = true;

                // Only a live, enabled register screen is made interactive again.
                if (ObjRefManager.pInstance._UiRegister != null && ObjRefManager.pInstance._UiRegister.enabled)
                {
                    ObjRefManager.pInstance._UiRegister.OnParentLogIn();
                }

            }
        }
        else
        {
            // A null parent info means the request gave nothing usable, so the screen is made
            // interactive again for a retry.
            SetInteractive(true);
            Debug.LogError("WEB SERVICE CALL LoginParent reture NULL!!!");
        }
    }

    public void OnServiceEvent_LoginParent_Complete(object inObject)
    {
        if (LoginManager.pInstance.pParentInfo != null)
        {
            UtDebug.LogWarning("******  LoginParent status = " + LoginManager.pInstance.pParentInfo.LoginStatus);

            // As in the guest handler, a missing UnAuthorized or SendActivationReminder counts as
            // false.
            if (LoginManager.pInstance.pParentInfo.LoginStatus == MembershipUserStatus.Success)
            {
                // check If As Guest Is unauthorised status or not
                bool? unAuthorized = LoginManager.pInstance.pParentInfo.UnAuthorized;
                bool isUnAuthorized = (unAuthorized != null) ? (bool)unAuthorized : false;
                LoginManager.pInstance._IsUnauthorizedUser = isUnAuthorized;

                bool? isSendActivationReminder = LoginManager.pInstance.pParentInfo.SendActivationReminder;
                bool showActivatonReminder = (isSendActivationReminder != null) ? (bool)isSendActivationReminder : false;

                // if account is inauthorized, send an activation reminder if SendActivationReminder is true
                if (LoginManager.pInstance._IsUnauthorizedUser && showActivatonReminder)
                {
                    LoginManager.pInstance.SendAccountActivationReminder();
                }

                // the user is not playing as guest
                PlayerPrefs.SetInt("PLAYED_AS_GUEST", -1);

                // we need to update the guest account PREF in callback as it doesnt do it thru login mgr

                ProcessSuccessfulLogin();

            }
            else
            {
                // Statuses not listed show the general error, whose close re-enables the screen.
                switch (LoginManager.pInstance.pParentInfo.LoginStatus)
                {
                    // Invalid user name, invalid password and provider error each clear the stored
                    // login state and saved credentials before showing their message.
                    case MembershipUserStatus.InvalidUserName:
                        {
                            ResetLoginInfo();
                            LoginManager.pInstance.DeleteUserCredentials(false);

                            LoginManager.pInstance.ShowOkMessageDialog(LoginManager.pInstance._Strings._ParentLoginFailed.GetLocalizedString(), "OnDBClose", gameObject);
                        }
                        break;
                    case MembershipUserStatus.InvalidPassword:
                        {
                            ResetLoginInfo();
                            LoginManager.pInstance.DeleteUserCredentials(false);

                            LoginManager.pInstance.ShowOkMessageDialog(LoginManager.pInstance._Strings._ParentLoginFailed.GetLocalizedString(), "OnDBClose", gameObject);
                        }
                        break;
                  
                    case MembershipUserStatus.ProviderError:
                        {
                            ResetLoginInfo();
                            LoginManager.pInstance.DeleteUserCredentials(false);
                            LoginManager.pInstance.ShowOkMessageDialog(LoginManager.pInstance._Strings._ProviderError.GetLocalizedString(), "OnDBClose", gameObject);
                        }
                        break;
                    case MembershipUserStatus.AccountDeleted:
                        {
                            ResetLoginInfo();
                            LoginManager.pInstance.DeleteUserCredentials(false);
                            // A deleted account closes through OnLoginAccountDeleted, not
                            // OnDBClose.
                            LoginManager.pInstance.ShowOkMessageDialog(LoginManager.pInstance._Strings._AccountDeletedMsg.GetLocalizedString(), "OnLoginAccountDeleted", gameObject);
                        }
                        break;
                    default:
                        {
                            ResetLoginInfo();
                            LoginManager.pInstance.ShowOkMessageDialog(LoginManager.pInstance._Strings._Error.GetLocalizedString(), "OnDBClose", gameObject);
                        }
                        break;
                }
            }
        }
        else
        {
            SetInteractive(true);
            Debug.LogError("WEB SERVICE CALL LoginParent reture NULL!!!");
        }
    }

    public void ProcessSuccessfulLogin()
    {

        // reset playeAsGuest count back to zero
        LoginManager.pInstance._IsPlayAsGuestChecked = false;
        // Clears the guest bookkeeping kept on LoginManager.
        LoginManager.pInstance._PlayAsGuestCount = 0;

        // Login successfully, disable the login screen if user has non-inauthorized Account.
        if (!LoginManager.pInstance._IsUnauthorizedUser)
        {
            // An unauthorized account keeps this screen visible after login; otherwise it is
            // hidden.
            SetVisibility(false);
        }

        // load child selection screen
        if (ObjRefManager.pInstance._UiChildLogIn !=  null)
        {
            // Both branches hand the parent info to the child-login screen. When the login came
            // from the play button, the flag is cleared and the screen is not hidden here, so it
            // stays visible for an unauthorized account.
            if (_FromPlayBtn)
            {
                _FromPlayBtn = false;
                ObjRefManager.pInstance._UiChildLogIn.OnParentLogin(LoginManager.pInstance.pParentInfo);
            }
            else
            {
                SetVisibility(false);
                ObjRefManager.pInstance._UiChildLogIn.OnParentLogin(LoginManager.pInstance.pParentInfo);
            }
        }

        // Login always ends with the register screen made interactive again, if it is registered
        // and enabled.
        if (ObjRefManager.pInstance._UiRegister != null && ObjRefManager.pInstance._UiRegister.enabled)
        {
            ObjRefManager.pInstance._UiRegister.OnParentLogIn();
        }

    }

    public void OnServiceEvent_LoginParent_Error(object inObject)
    {
        if (ObjRefManager.pInstance._UiRegister != null && ObjRefManager.pInstance._UiRegister.enabled)
        {
            ObjRefManager.pInstance._UiRegister.OnParentLogIn();
            // After an error the screen is enabled and switched to the Login tab, because the
            // second argument is false.
            ObjRefManager.pInstance._UiRegister.SetRegisterPageVisible(true, false);
        }

        SetVisibility(true);
        SetInteractive(true);
    }

    public void OnServiceEvent_AuthenticateUser_Complete(object inObject)
    {
        // inObject is cast straight to bool, so the authentication result must be a non-null
        // boolean.
        bool userAuthenticated = (bool)inObject;

        // cannot create duplicate account with email
        if (!userAuthenticated)
        {
            LoginManager.pInstance.ShowOkMessageDialog(LoginManager.pInstance._Strings._DuplicateEmail.GetLocalizedString(), "OnDBClose", gameObject);
            return;
        }
        else
        {
            // An authenticated existing account is treated as the user's own: its credentials are
            // saved and logged in, just as after a new registration.
            LoginManager.pInstance.pUserName = mTxtEmail.GetText();
            LoginManager.pInstance.pPassword = mTxtPassword.GetText();
            LoginManager.pInstance.SaveUserCredentials();

            LoginParent(mTxtEmail.GetText(), mTxtPassword.GetText());
        }
    }

    public void OnServiceEvent_AuthenticateUser_Error(object inObject)
    {
        Debug.LogError("Login Failed !!!");
        // After an authentication error the screen takes input again, so the user can retry.
        SetDisabled(false);
    }

    public void OnServiceEvent_LoginChild_Complete(object inObject)
    {
        // After a child logs in, user messages are checked again and the buddy list is reset.
        WsUserMessage.pInstance.ReCheckUserMessage();

        //restart multiple user notifaction check 
        BuddyList.ReInit();
    }

    public void ResetLoginInfo()
    {
        // Clears the login state, parent info and saved credentials on LoginManager. A following
        // call to LoginParent would need new credentials.
        LoginManager.pInstance.pIsLoggedIn = false;

        LoginManager.pInstance._IsUnauthorizedUser = false;
        LoginManager.pInstance.pParentInfo = null;
        LoginManager.pInstance.DeleteUserCredentials(true);
    }

    public void OnDBClose()
    {
        // The main login UI's dialog close runs first, then this screen is re-enabled. This is the
        // callback named "OnDBClose" in the dialogs above.
        UiLogIn.pInstance.OnDBClose();
        SetDisabled(false);
    }

    public void SetMasterDB(UiInterface master)
    {
        // Stored so that closing or a completed login hands control back to this UI instead of the
        // main login UI.
        mMasterUI = master;
    }

    public override void SetVisibility(bool t)
    {
        // The base visibility is applied before the guest buttons and credentials are refreshed,
        // so the checks below act on a shown screen.
        base.SetVisibility(t);
        if (t)
        {

            UiItem guestBtn = mRegisterPage.FindChildItem("BtnGuest");
            if (guestBtn != null)
            {
                // Guest buttons on both pages are enabled only while a connection check succeeds.
                guestBtn.SetDisabled(!UtUtilities.IsConnectedToWWW());
            }

            guestBtn = mLoginPage.FindChildItem("BtnGuest");
            if (guestBtn != null)
            {
                guestBtn.SetDisabled(!UtUtilities.IsConnectedToWWW());
            }
            // Makes this screen exclusive with the game's mask texture; hiding it or OnDisable
            // releases this with SetExclusive(null, null).
            SetExclusive(this, GameSettings.pInstance._MaskTexture);

            _FromPlayBtn = false;

            // get User credentials from database
            if (PlayerPrefs.HasKey("REM_USER_NAME"))
            {
                // Saved credentials are stored encrypted under REM_USER_NAME and REM_PASSWORD and
                // decrypted with the product secret. Only the user-name key is checked before
                // reading both.
                mUserName = TripleDES.DecryptUnicode(PlayerPrefs.GetString("REM_USER_NAME"), ProductConfig.pSecret);
                mPassword = TripleDES.DecryptUnicode(PlayerPrefs.GetString("REM_PASSWORD"), ProductConfig.pSecret);

                //make sure username and password not null()
                if (mUserName == null)
                {
                    mUserName = "";
                }

                if (mPassword == null)
                {
                    mPassword = "";
                }

                mTxtEmailLogin.SetText(mUserName);
                mTxtPasswordLogin.SetText(mPassword);
                // Loaded credentials tick Remember Me, so logging in again keeps them saved.
                mBtnRememberMe.SetStateUp(true);

            }
            else
            {
                mTxtEmailLogin.SetText(String.Empty);
                mTxtPasswordLogin.SetText(String.Empty);
                UtDebug.Log((mBtnRememberMe == null));
                mBtnRememberMe.SetStateUp(false);
            }

            SetDisabled(false);

        }
        else
        {
            // Hiding clears the register fields so typed text does not survive to the next
            // opening.
            ClearAllText();
            SetExclusive(null, null);
        }
    }


    /// <summary>
    /// Used in Loginmain, when user selects Register button on available Parents,
    /// sets visibility and shows/hides Register or Login Screen based on param.
    /// </summary>
    /// <param name="t"></param>
    /// <param name="showRegister"></param>
    public void SetRegisterPageVisible(bool t, bool showRegister)
    {
        // The component's enabled flag follows visibility, and the handlers check it before
        // calling OnParentLogIn.
        enabled = t;
        SetVisibility(t);
        if (showRegister)
        {
            // Tab switching goes through ProcessClicked, so it gets the same sync and guest-button
            // handling as a user click.
            ProcessClicked(mRegisterTab);
        }
        else
        {
            ProcessClicked(mLoginTab);
        }
    }

    public void OnDisable()
    {
        // Same cleanup as hiding, so a disabled component never holds exclusivity or leftover
        // text.
        ClearAllText();
        SetExclusive(null, null);
    }

    public void ClearAllText()
    {
        // These calls are not null-checked, so they need Initialize to have found all three
        // fields.
        mTxtEmail.SetText(string.Empty);
        mTxtPassword.SetText(string.Empty);
        mTxtPlayerFirstName.SetText(string.Empty);
    }

    public void ServiceLoginEventHandler(WsServiceType inType, WsServiceEvent inEvent, float inProgress, object inObject, object inUserData)
    {
        // Only authentication events are handled; other service types are ignored.
        if (inType == WsServiceType.AUTHENTICATE_USER)
        {
            if (inEvent == WsServiceEvent.COMPLETE)
            {
                
                if (inObject != null)
                {
                    bool isUserAuthenticated = (bool)inObject;
                    // A failed check, or a missing main login UI, shows the duplicate-email dialog
                    // instead of logging in.
                    if (!isUserAuthenticated || ((UiLogIn.pInstance == null)))
                    {
                        UiLogIn.ShowDB(LoginManager.pInstance._Strings._DuplicateEmail.GetLocalizedString(), gameObject);
                    }
                    else
                    {
                        if (Application.internetReachability != NetworkReachability.NotReachable)
                        {
                            SetDisabled(true);
                            // This login uses the credentials already on LoginManager, and its
                            // result goes to OnLoginDone, not to the OnServiceEvent handlers.
                            LoginManager.pInstance.LoginParent(LoginManager.pInstance.pUserName, LoginManager.pInstance.pPassword, string.Empty, OnLoginDone, UiLogIn.pLocale, null);
                        }
                        else
                        {
                            GameUtilities.Alert(LoginManager.pInstance._Strings._NoNetworkTitleMsg.GetLocalizedString(), LoginManager.pInstance._Strings._NoNetworkMsg.GetLocalizedString());
                        }
                    }

                    // Logged after either branch for every non-null result.
                    Debug.LogError(" User Authenticated ==== " + isUserAuthenticated);
                }
            }
            else if (inEvent == WsServiceEvent.ERROR)
            {
                SetDisabled(false);
                Debug.LogError(" User Authenticated failed ====");
            }
        }
    }
    // The WS callback
    public void OnParentLogIn()
    {


        // Makes the screen interactive again after a login attempt; both success and error paths
        // call it.
        SetInteractive(true);
    }

    public void OnLoginDone(WsServiceType inType, WsServiceEvent inEvent, float inProgress, object inObject, object inUserData)
    {
        // Reacts only to parent-login events: completion hides this screen and forwards the event
        // to the main login UI, and an error re-enables it.
        if (inType == WsServiceType.LOGIN_PARENT)
        {
            if (inEvent == WsServiceEvent.COMPLETE)
            {
                SetVisibility(false);
                // With a master UI, this screen is re-enabled and the reference cleared; without
                // one, the main login UI is enabled.
                if (mMasterUI != null)
                {
                    SetDisabled(false);
                    mMasterUI = null;
                }
                else
                {
                    UiLogIn.pInstance.enabled = true;
                }
                UiLogIn.pInstance.ShowRegisterUI(false);
                UiLogIn.pInstance.ServiceLoginEventHandler(inType, inEvent, inProgress, inObject, inUserData);
            }
            else if (inEvent == WsServiceEvent.ERROR)
            {
                SetDisabled(false);
            }
        }
    }

    private void PlayGame()
    {
        SetVisibility(false);
        // Used on the offline guest path; the title screen starts the game after this screen
        // hides.
        ObjRefManager.pInstance._UiTitle.PlayGame();

        // Exclusivity is released only if this screen still holds it, so another screen's hold
        // stays.
        if (_GlobalExclusiveInt == this)
        {
            SetExclusive(null, null);
        }
    }

   
    /// <summary>
    /// Waits the given seconds, then hides and locks the screen before loading the named level.
    /// </summary>
    IEnumerator LoadLevelWithDelay(float waitTime, string levelName)
    {
        yield return new WaitForSeconds(waitTime);
        SetVisibility(false);
        SetInteractive(false);
        RsResourceManager.LoadLevel(levelName);
    }

    IEnumerator LoadNextLevel(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        SetVisibility(false);
        SetInteractive(false);

        // Saves the name list before leaving. An empty LastScene loads Neighborhood, otherwise the
        // last scene.
        UserNameList.Save();

        if (ProductData.pInstance.LastScene == string.Empty)
        {
            RsResourceManager.LoadLevel("Neighborhood");
        }
        else
        {
            RsResourceManager.LoadLevel(ProductData.pInstance.LastScene);
        }
    }

    public void DisableGuest()
    {

        UiItem guestButton;
        // Acts on the guest button of the page currently shown. The button must exist there,
        // because it is used without a null check.
        if (mRegisterPage.IsVisible())
        {
            guestButton = mRegisterPage.FindChildItem("BtnGuest");

        }
        else
        {
            guestButton = mLoginPage.FindChildItem("BtnGuest");

        }
        guestButton.Disable();
        guestButton.SetVisibility(false);
    }
}
