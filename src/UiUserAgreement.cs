/*
 * Agreement screen whose OK button stays disabled until the policy toggle is up. Pressing OK while
 * the network is reachable destroys the screen and runs every action registered through AddAction.
 * The terms and privacy texts open URLs taken from LoginManager.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Purchasing;

public class UiUserAgreement : UiInterface {

    public UiToggleButton mBtnPolicyAgree = null;
    private UiItem mBtnOk = null;

    private UnityAction mActions = null;

    public override void Initialize()
    {
        base.Initialize();
        mBtnPolicyAgree = (UiToggleButton)FindItem("BtnPolicyAgree");
        // Starts unchecked, matching the OK button, which starts disabled.
        mBtnPolicyAgree.SetStateUp(false);

        mBtnOk = FindItem("BtnOk");
        mBtnOk.SetDisabled(true);
    }

    public override void ProcessClicked(UiItem inItem)
    {
        base.ProcessClicked(inItem);
        String name = inItem.GetName();
        if (name == "TxtTermsAndCondition") {
            UtDebug.Log("Terms and condition clicked");
            Application.OpenURL(LoginManager.pInstance._TermsAndConditionsURL);
        }
        else if (name == "TxtPrivacyPolicy") {
            UtDebug.Log("Privacy Policy clicked");
            Application.OpenURL(LoginManager.pInstance._PrivacyPolicyURL);
        }
        else if (name == "BtnPolicyAgree")
        {
            bool isUp = mBtnPolicyAgree.IsUp();
            if (isUp)
            {
                mBtnOk.SetDisabled(false);
            }
            else
            {
                mBtnOk.SetDisabled(true);
            }
        }
        else if (name == "BtnOk")
        {
            // Without reachability, an alert is shown and the screen stays open, so the actions do
            // not run yet.
            if (Application.internetReachability != NetworkReachability.NotReachable)
            {
                Destroy(gameObject);
                if (mActions != null)
                    mActions.Invoke();
                // Cleared so that the actions cannot run a second time.
                mActions = null;
            }
            else
            {
                GameUtilities.Alert(LoginManager.pInstance._Strings._NoNetworkTitleMsg.GetLocalizedString(), 
                    LoginManager.pInstance._Strings._NoNetworkMsg.GetLocalizedString());
            }
        }
    }

    public void AddAction(UnityAction action)
    {
        // Delegate.Combine appends, so several actions run in the order they were added. Combining
        // with an initial null gives just the new action.
        mActions = (UnityAction)Delegate.Combine (mActions, action);
    }
}
