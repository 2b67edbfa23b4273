/*
 * Holds the default English text for the messages the login, registration and password-recovery
 * screens show, each wrapped in a LocaleString so the shown text comes from GetLocalizedString at
 * display time. Screens reach one shared instance through UiLogIn.GetStrings, which returns
 * LoginManager's _Strings field, and pass the localized text to UiLogIn.ShowDB or
 * GameUtilities.Alert. The class is serializable with public fields, so the engine can store
 * per-field values that take the place of these initializers.
 */
using System;

[Serializable]
public class LoginStrings 
{
    public LocaleString _InvalidUserName = new LocaleString("Invalid username. Please try again.");
    public LocaleString _InvalidPassword = new LocaleString("The password does not match our records. Please try again.");
    public LocaleString _InvalidPlayerName = new LocaleString(" Player Name Is not Correct.");
    public LocaleString _InvalidChildName = new LocaleString("Invalid username. Please try again.");
    public LocaleString _InvalidEmail = new LocaleString("The email address is not in a valid format. Please check the email again. ");
    public LocaleString _Error = new LocaleString("An error has occured during registration. Please try again.");
    public LocaleString _DuplicateUserName = new LocaleString("This child name already exists. ");
    public LocaleString _DuplicateEmail = new LocaleString("This email is already in use, but the provided password does not match.");
	public LocaleString _InvalidDOB = new LocaleString("Please have your parent register for bonuses and updates on this product.");

    public LocaleString _ProviderError = new LocaleString("Invalid Signature!");
    /// <summary>
    /// The limit in this text is only wording; nothing in this class counts children or enforces
    /// it.
    /// </summary>
    public LocaleString _NumChildError = new LocaleString("This account already has six children.");
    public LocaleString _SuccessfullyAdded = new LocaleString("Your child has been added to your account. This account can have up to six children. Would you like to add another child?");

    /// <summary>
    /// UiPasswordRecover picks this or _PasswodRecoverFailed by whether the service returned
    /// MembershipUserStatus.Success.
    /// </summary>
    public LocaleString _PasswodRecoverSuccess = new LocaleString("Your new password has been emailed to you.");
    public LocaleString _PasswodRecoverFailed = new LocaleString("The Email id provided is not registered. Check the email id entered and try again.");
    /// <summary>
    /// UiLogIn shows this same text for both an invalid password and an invalid user name.
    /// </summary>
    public LocaleString _ParentLoginFailed = new LocaleString("Oops! The email address or password you entered does not match our records. Please try again.");
    /// <summary>
    /// The {name} token is not filled in here; whoever shows this text must substitute it first.
    /// </summary>
    public LocaleString _ChildNameExist = new LocaleString("A child with the name {name} already exists.");
    public LocaleString _NoChildExist = new LocaleString("To log into the game, you need to register at least one child. Complete the registration information to add a child. You can add more children by tapping on Add Player.");
    public LocaleString _ProductUpdateMustUpgrade = new LocaleString("You need to update the game in order to play.");
    public LocaleString _ProductUpdateUpgradeRecommended = new LocaleString(" You need to update the game in order to play");
    public LocaleString _NoGuestUserPresent = new LocaleString("There has been no Guest data created on this device.");
    public LocaleString _InvalidPasswordLength = new LocaleString("The password provided should have at least six characters.");
    
    public LocaleString _InvalidDate = new LocaleString("Please enter a date of birth.");
    public LocaleString _InvalidChildDOB = new LocaleString("The Date of Birth is not valid. Please check the date of birth again.");

    /// <summary>
    /// Title and body are used as a pair in GameUtilities.Alert when the device has no network.
    /// </summary>
    public LocaleString _NoNetworkTitleMsg = new LocaleString("Connection Error!");
    public LocaleString _NoNetworkMsg = new LocaleString("No internet connection detected.");

    public LocaleString _NotLoggedInTitleMsg = new LocaleString("Login needed");
    public LocaleString _NotLoggedInMsg = new LocaleString("Login or create a new account to transfer your coins to use at www.kidsgames.example!"); 

    public LocaleString _RegisterSuccessfulMsg = new LocaleString("An email has been sent to your parent. Play now while your parent approves this account!");
    public LocaleString _AccountDeletedMsg = new LocaleString("Your account has been deleted. You can continue to play as a Guest.");

    

}
