/*
 * Password recovery screen: on Submit it checks connectivity and email format, calls the
 * recover-password web service and shows an OK dialog with the outcome. The service result is kept
 * in mResult so that OnDBClose, run when the dialog closes, either returns to the login screen
 * after a success or just re-enables this one.
 */
using UnityEngine;

public class UiPasswordRecover : UiInterface
{
    private UiEditBox mTxtEmail;
    public int _MaxLengthEmail = 30;
    private MembershipUserStatus mResult = MembershipUserStatus.NoSelection;	// Default to some non-existent status value.

    override public void Start()
    {
        base.Start();

        // The child named TxtEmail must be a UiEditBox, or this cast throws.
        mTxtEmail = (UiEditBox)FindItem("TxtEmail");
        mTxtEmail.SetMaxNumCharacters(_MaxLengthEmail);
    }
    
	public override void ProcessClicked(UiItem inItem)
	{
        base.ProcessClicked(inItem);

		string itemName = inItem.GetName();
		

        if (itemName == "BtnSubmit")
        {
            // Reset on each submit so a Success from an earlier attempt cannot close the screen
            // after a later failure.
            mResult = MembershipUserStatus.NoSelection;
            if (Application.internetReachability != NetworkReachability.NotReachable)
            {
                if (UtUtilities.IsValidEmail(mTxtEmail.GetText()))
                {
                    SetDisabled(true);

                    WsWebService.RecoverPassword(mTxtEmail.GetText(), new WsServiceEventHandler(ServiceEventHandler), null);
                }
                else
                {
                    // Disabled while the invalid-email dialog is up; its close reaches OnDBClose,
                    // which re-enables the screen.
                    SetDisabled(true);
                    UiLogIn.ShowDB(UiLogIn.GetStrings()._InvalidEmail.GetLocalizedString(), this.gameObject);
                }
            }
            else
            {
            	
                // With no network the screen is not disabled and no service call is made.
                GameUtilities.Alert(UiLogIn.GetStrings()._NoNetworkTitleMsg.GetLocalizedString(), UiLogIn.GetStrings()._NoNetworkMsg.GetLocalizedString());

            }
        }
        if (itemName == "BtnClose")
        {
            this.SetDisabled(false);
            this.enabled = false;
        }
	}

    public void ServiceEventHandler(WsServiceType inType, WsServiceEvent inEvent, float inProgress, object inObject, object inUserData)
    {
        switch (inType)
        {
            case WsServiceType.RECOVER_PASSWORD:
            // An error event or a null result shows the failure dialog, whose close re-enables the
            // screen.
            if (inEvent == WsServiceEvent.COMPLETE && inObject != null)
            {
                mResult = (MembershipUserStatus)inObject;
                // Keeps the screen disabled until the result dialog is closed.
                this.SetDisabled(true);
                if (mResult == MembershipUserStatus.Success)
                {
                    UiLogIn.ShowDB(UiLogIn.GetStrings()._PasswodRecoverSuccess.GetLocalizedString(), this.gameObject);
                }
                else
                {
                    UiLogIn.ShowDB(UiLogIn.GetStrings()._PasswodRecoverFailed.GetLocalizedString(), this.gameObject);
                }

            }
            else
            {
                UiLogIn.ShowDB(UiLogIn.GetStrings()._PasswodRecoverFailed.GetLocalizedString(), this.gameObject);
            }
            break;

        }

    }

    public void OnDBClose()
    {
        UiLogIn.pInstance.OnDBClose();
        // Success hands control back to the login screen by disabling this component and enabling
        // UiLogIn; any other result just re-enables this screen for another attempt.
        if (mResult == MembershipUserStatus.Success)
        {
            UiLogIn.pInstance.OnDBClose();
            this.enabled = false;
            UiLogIn.pInstance.enabled = true;
            SetDisabled(false);
        }
        else
        {
            SetDisabled(false);
        }
    }
}
