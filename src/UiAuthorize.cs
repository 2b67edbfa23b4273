/*
 * Asks for the parent's password before a child is added. BtnSubmit sends the stored parent user
 * name and the typed password to AuthenticateUser. A true reply hides this panel and opens the
 * add-child form with the parent's API token, flagged as an existing user.
 */
using UnityEngine;

public class UiAuthorize : UiInterface
{
	private UiItem mTxtPassword;
	public int _PasswordMaxCharCount = 20;
	public override void Awake()
	{
		base.Awake();
		mTxtPassword = FindItem("TxtAuthorize");
	}

	public override void Start()
	{
		base.Start();
		((UiEditBox)mTxtPassword).SetMaxNumCharacters(_PasswordMaxCharCount);
	}
	public override void ProcessClicked(UiItem inItem)
	{
		base.ProcessClicked(inItem);

		string name = inItem.GetName();

		if (name == "BtnSubmit")
		{
			if (Application.internetReachability != NetworkReachability.NotReachable)
			{
				// An empty password is ignored without any message.
				if (string.IsNullOrEmpty(mTxtPassword.GetText()))
				{
					return;
				}
				// Input stays disabled until a reply arrives or the dialog's OnDBClose runs.
				SetDisabled(true);
				LoginManager.pInstance.AuthenticateUser(LoginManager.pInstance.pUserName, mTxtPassword.GetText(), null, gameObject);
			}
			else
			{
				GameUtilities.Alert(UiLogIn.GetStrings()._NoNetworkTitleMsg.GetLocalizedString(), UiLogIn.GetStrings()._NoNetworkMsg.GetLocalizedString());
			}
		}
		else if (name == "BtnClose")
		{
			SetDisabled(false);
			enabled = false;
			SetExclusive(null, null);

			SetVisibility(false);
			ObjRefManager.pInstance._UiParents.SetVisibility(true);
			ObjRefManager.pInstance._UiParents.enabled = true;
		}
	}

	public void OnServiceEvent_AuthenticateUser_Complete(object inObject)
	{
		// The reply payload is a bool; false shows the invalid-password dialog and leaves this
		// panel open.
		bool isValid = (bool)inObject;
		if (!isValid)
		{
			LoginManager.pInstance.ShowOkMessageDialog(UiLogIn.GetStrings()._InvalidPassword.GetLocalizedString(), "OnDBClose", this.gameObject);
		}
		else if (ObjRefManager.pInstance._UiAddChild != null)
		{
			SetExclusive(null, null);

			SetDisabled(false);
			SetVisibility(false);
			ObjRefManager.pInstance._UiAddChild.Enable(LoginManager.pInstance.pParentInfo.ApiToken, false);
		}
	}

	public void OnServiceEvent_AuthenticateUser_Error(object inObject)
	{
		SetExclusive(null, null);

		SetDisabled(false);
	}

	public void OnDBClose()
	{
		UiLogIn.pInstance.OnDBClose();
		SetDisabled(false);
	}

	/// <summary>
	/// The password is cleared on enable and again whenever the panel is shown.
	/// </summary>
	public void OnEnable()
	{
		mTxtPassword.SetText(string.Empty);
	}

	public override void SetVisibility(bool t)
	{
		base.SetVisibility(t);
		if (t == true)
		{
			mTxtPassword.SetText(string.Empty);
		}
	}
}
