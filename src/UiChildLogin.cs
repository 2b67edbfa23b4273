/*
 * Lets the user pick which child to play after a parent login. OnParentLogin fills the menu with
 * one button per child and preselects the first, and BtnPlay logs the chosen child in with the
 * parent's API token. An unauthorized user with exactly one child skips the list and plays at
 * once. After LoginChild succeeds the token is installed; once avatar data arrives,
 * WaitForUserInfoToBeReady waits for UserInfo and PairDataPlayerPrefs before finishing start-up.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Attached to each child button as user data, so a click recovers that child's login info.
/// </summary>
public class ChildData : UiItemUserData
{
	public UserLoginInfo _Info = null;
}

public class UiChildLogIn : UiInterface
{
	enum ErrorType
	{
		NONE,
		NO_CHILD,
		MUST_UPGRADE,
		UPGRADE_RECOMMENDED
	}
	UiTitle _UiTitle;

	private UiItem mBtnPlay = null;
	private bool mCloseUI = false;
	UiChildLogInMenu mMenu;
	ChildData mCurrentChildData = null;
	string mParentAPIKey = null;
	ErrorType mError;
	/// <summary>
	/// Only NONE and NO_CHILD are set here; NO_CHILD means the parent's child list is empty.
	/// </summary>
	public bool pNoChildError { get { return mError == ErrorType.NO_CHILD; } }

	public ChildData pCurrentChildData
	{
		get { return mCurrentChildData; }
		set
		{
			mCurrentChildData = value;
		}
	}

	public override void Awake()
	{
		base.Awake();
		mBtnPlay = FindItem("BtnPlay");
		mMenu = GetComponent<UiChildLogInMenu>();		
	}

	public override void Start()
	{
		base.Start();
		
		ObjRefManager.pInstance._UiChildLogIn = this;

		mBtnPlay.SetVisibility(false);

		_UiTitle = ObjRefManager.pInstance._UiTitle;
		
	}

	public void OnParentLogin(ParentLoginInfo inParentInfo)
	{
		// Fetched again in case this runs before Awake.
		if (mMenu == null)
		{
			mMenu = GetComponent<UiChildLogInMenu>();
		}
		mError = ErrorType.NONE;
		bool selectOneItem = false;
		mMenu.ClearItems();

		mParentAPIKey = inParentInfo.ApiToken;
		// A null ChildList only logs an error; the menu stays empty and visibility is unchanged.
		if (inParentInfo.ChildList == null)
		{
			UtDebug.LogError(">>>>>>>>>>>>>> CHILD LIST NULL <<<<<<<<<<<<<<");
		}
		else if(LoginManager.pInstance._IsUnauthorizedUser && inParentInfo.ChildList.Length == 1)
		{
			// For an unauthorized user with a single child, the panel hides, that child is chosen
			// directly and a Play click is simulated.
			SetVisibility(false);
			mCurrentChildData = new ChildData();
			mCurrentChildData._Info = inParentInfo.ChildList[0];
			ProcessClicked(mBtnPlay);
		}
		else
		{
			SetVisibility(true);
			foreach (UserLoginInfo item in inParentInfo.ChildList)
			{
				UiItem player = DuplicateItem("TemplateName");

				// Get Name that fits inside the button
				string playerName = item.UserName;
				// Labels are cut to 15 characters, so a 20-character name shows only its first 15.
				// The item name keeps the full user name so SetSelectedItem can find it.
				if (playerName.Length > 15)
				{
					playerName = playerName.Substring(0, 15);
				}
				player.SetText(playerName);
				player.SetName("ChildItem_" + item.UserName);
				player.SetVisibility(true);
				player.SetInteractive(true);

				ChildData playerData = new ChildData();
				playerData._Info = item;
				player.SetUserData(playerData);
				mMenu.AddItem(player);

				if (!selectOneItem)
				{
					mCurrentChildData = playerData;
					selectOneItem = true;
				}
			}

			// Reached when ChildList is non-null but empty: the panel is disabled and a no-child
			// dialog is shown.
			if (selectOneItem == false)
			{
				mError = ErrorType.NO_CHILD;
				SetDisabled(true);
				LoginManager.pInstance.ShowOkMessageDialog(LoginManager.GetStrings()._NoChildExist.GetLocalizedString(), "OnDBClose", gameObject);
			}
		}
	}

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
		// An empty LastScene falls back to "Neighborhood".
		if (ProductData.pInstance.LastScene == string.Empty)
		{
			RsResourceManager.LoadLevel("Neighborhood");
		}
		else
		{
			RsResourceManager.LoadLevel(ProductData.pInstance.LastScene);
		}
	}
	

	
	public override void ProcessClicked(UiItem inItem)
	{
		// base.ProcessClicked is not called; only child items, BtnPlay and BtnClose are handled.
		string name = inItem.GetName();
		if (name.Contains("ChildItem_"))
		{
			// Selecting a child reveals Play.
			mCurrentChildData = (ChildData)inItem.GetUserData();
			mBtnPlay.SetVisibility(true);
		}
		else if (name == "BtnPlay")
		{
			// Without a connection a message is shown, and its close callback hides Play again.
			if (UtUtilities.IsConnectedToWWW() == false)
			{
				GameUtilities.DisplayOKMessage("PfUiGenericDB", LoginManager.GetStrings()._NoNetworkMsg.GetLocalizedString(), gameObject, "OnNoNetworkDBClose");
				return;
			}

			GameSettings.pInstance.InitializeLoadingGear();

			// Play publishes the child to UiLogIn, clears the product-data flag, and records the
			// login state and child ID before the request is sent.
			UiLogIn.pCurrentChildData = mCurrentChildData;
			GameSettings.pInstance._IsProuctDataCallBackCompleted = false;
			LoginManager.pInstance.pIsLoggedIn = true;
			LoginManager.pInstance.pChildID = mCurrentChildData._Info.UserID;

			mBtnPlay.SetVisibility(false);
			LoginManager.pInstance.LoginChild(mParentAPIKey, mCurrentChildData._Info.UserID, LoginManager.pInstance.pLocale, mCurrentChildData._Info.UserID, this.gameObject);
			MarkInputProcessed();
			UiRegister._FromPlayBtn = false;
		}
		else if (name == "BtnClose")
		{
			SetVisibility(false);
			_UiTitle.PromptRegistration(true, false);
			UiRegister._FromPlayBtn = false;
			mBtnPlay.SetVisibility(false);
		}
	}

	private void OnNoNetworkDBClose()
	{
		mBtnPlay.SetVisibility(false);
	}

	public bool LoginChild(GameObject messageObject)
	{
		// Login Child
		if (Application.internetReachability != NetworkReachability.NotReachable)
		{
			if (mCurrentChildData != null)
			{
				SetDisabled(true);
				SetInteractive(false);
				LoginManager.pInstance.SaveCurrentChildName(mCurrentChildData._Info.UserName);
				LoginManager.pInstance.LoginChild(mParentAPIKey, mCurrentChildData._Info.UserID, LoginManager.pInstance.pLocale, mCurrentChildData._Info.UserID, messageObject);
				return true;
			}
		}
		else
		{
			GameUtilities.Alert(LoginManager.GetStrings()._NoNetworkTitleMsg.GetLocalizedString(), LoginManager.GetStrings()._NoNetworkMsg.GetLocalizedString());
		}

		return false;
	}

	public void OnServiceEvent_LoginChild_Complete(string childToken)
	{
		// A non-empty token is installed on ProductConfig and the web service, and then the buddy
		// list restarts; an empty token only re-enables input.
		if (!string.IsNullOrEmpty(childToken))
		{
			ProductConfig.pToken = childToken;
			WsWebService.SetToken(childToken);
			BuddyList.ReInit();
		}
		else
		{
			SetInteractive(true);
			UnityEngine.Debug.LogError("WEB SERVICE CALL LoginChild reture NULL!!!");
		}
	}

	public void OnServiceEvent_LoginChild_Error()
	{
		UtDebug.LogError("WEB SERVICE CALL LoginChild FAILED!!!");
		// Only unauthorized users get a response here: the register page is reopened.
		if (LoginManager.pInstance._IsUnauthorizedUser)
		{
			UtDebug.LogError("UnauthorizedUser : LoginChild FAILED!");
			ObjRefManager.pInstance._UiRegister.SetRegisterPageVisible(true, true);
			SetInteractive(true);
		}
	}

	public void OnDBClose()
	{
		LoginManager.DestroyGenericDB(this);
		SetDisabled(false);
	}

	public void SetSelectedItem(string s)
	{
		// Looks the child up by full user name, matching the ChildItem_ names set in
		// OnParentLogin; an unknown name changes nothing.
		UiItem selectedItem = mMenu.FindItem("ChildItem_" + s);
		if (selectedItem != null)
		{
			mMenu.SetSelectedItem(selectedItem);
			mCurrentChildData = (ChildData)selectedItem.GetUserData();
		}
	}

	public override void SetVisibility(bool t)
	{
		base.SetVisibility(t);

		// When shown, the panel takes the exclusive input lock with the mask texture; when hidden,
		// it releases the lock.
		if (t == true)
		{
			SetExclusive(this, GameSettings.pInstance._MaskTexture);
			mCloseUI = false;
		}
		else
		{
			SetExclusive(null, null);
		}
	}

	public void OnEnable()
	{
		mCloseUI = false;
	}

	public void OnDisable()
	{		
		SetExclusive(null, null);
	}

	IEnumerator LoginChildOnClose()
	{
		LoginManager.pInstance.LoginChild(mParentAPIKey, mCurrentChildData._Info.UserID, LoginManager.pInstance.pLocale, null, this.gameObject);

		if (mCloseUI == false)
		{
			yield return 0;
		}

		SetVisibility(false);
		_UiTitle.PromptRegistration(true, false);
		UiRegister._FromPlayBtn = false;
	}

	private void OnServiceEvent_GetAvatarByUserID_Complete(object loadedObject)
	{
		StartCoroutine(WaitForUserInfoToBeReady(loadedObject));
	}

	IEnumerator WaitForUserInfoToBeReady(object loadedObject)
	{
		// Polls once per frame until UserInfo has a user ID, then until PairDataPlayerPrefs is
		// ready, so the display name and persistence setup run only with user data loaded.
		while (UserInfo.pInstance == null || string.IsNullOrEmpty(UserInfo.pInstance.UserID))
		{
			yield return null;
		}

		PairDataPlayerPrefs.pInstance.Init();

		while (!PairDataPlayerPrefs.pIsReady)
		{
			yield return null;
		}

		GameSettings.pInstance.DestroyLoadingGear();
		SetVisibility(false);
		AvatarData data = (AvatarData)loadedObject;
		UserInfo.pDisplayName = data.DisplayName;
		UserInfo.pDisplayNameID = data.Id.Value;
		GameSettings.pInstance._WaitingForUserInfo = true;
		GameSettings.pInstance.InitUserBasedPersistanceData();
	}
}
