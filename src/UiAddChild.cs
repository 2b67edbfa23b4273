/*
 * Drives the add-child form: a name field, a girl/boy toggle, a year/month/day birth-date picker
 * built from three scroll menus, and an optional guest-sync toggle. Enable prepares the form with
 * the parent's API key and the names of existing children. BtnAddPlayer validates the input and
 * calls either ConvertGuest or RegisterChild on LoginManager. The reply lands in
 * OnServiceEvent_RegisterChild_Complete, which on success logs the parent in again;
 * OnServiceEvent_LoginParent_Complete then closes the form and, unless this was the first child,
 * returns to the parents screen. A date label that still shows its menu's default text counts as
 * unselected.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UiAddChild : UiInterface
{
    /// <summary>
    /// Name entry; its text is read at submit and read again, trimmed, when the server confirms
    /// success.
    /// </summary>
    private UiItem mTxtChildName;
    private UiItem mTxtDay;
    private UiItem mTxtMonth;
    private UiItem mTxtYear;
    /// <summary>
    /// Gender toggles kept mutually exclusive by ProcessClicked; gender is sent as "Girl" only when
    /// mBtnGirl is up, otherwise as "Boy".
    /// </summary>
    private UiToggleButton mBtnGirl;
    private UiToggleButton mBtnBoy;
    /// <summary>
    /// When this is up at submit, the child is created through ConvertGuest instead of
    /// RegisterChild.
    /// </summary>
    private UiToggleButton mBtnSync;

    private UiYearMenu mYearMenu;
    private UiMonthMenu mMonthMenu;
    private UiDateMenu mDateMenu;
    private UiItem mTemplateItem;
    private UiItem mYearMenuBG;
    private UiItem mMonthMenuBG;
    private UiItem mDayMenuBG;

    private UiAnim2D mLoadingGears;
    /// <summary>
    /// Built in Start and rebuilt by ClearAllText; UpdateDate forwards year/month/day changes to
    /// it.
    /// </summary>
    private DateMenu mDOBMenu;
    /// <summary>
    /// Names of the parent's existing children. Enable fills it and a successful registration adds
    /// to it. It is used for the duplicate-name check, the _MaxNumChild limit and the first-child
    /// test in OnServiceEvent_LoginParent_Complete.
    /// </summary>
    private List<string> mChildLst;

    public int _MaxNumChild = 6;
    public int _MaxNameChar = 30;

    /// <summary>
    /// Set by a successful registration so OnServiceEvent_LoginParent_Complete can tell a
    /// just-added first child from other parent logins.
    /// </summary>
    private bool mIsChildAdded = false;
    /// <summary>
    /// Remembered at submit and matched against the refreshed ChildList after the parent login.
    /// </summary>
    private string mAddedChildName = string.Empty;
    /// <summary>
    /// Parent API key received by Enable and passed to RegisterChild.
    /// </summary>
    private string mApiKey = string.Empty;

    public override void Awake()
    {
        base.Awake();
        mTxtChildName = FindItem("TxtChildName");
        mTxtDay = FindItem("TxtDay");
        mTxtMonth = FindItem("TxtMonth");
        mTxtYear = FindItem("TxtYear");
        mBtnGirl = (UiToggleButton)FindItem("BtnGirl");
        mBtnBoy = (UiToggleButton)FindItem("BtnBoy");
        mBtnSync = (UiToggleButton)FindItem("BtnSync");
        // Initial state: sync off, girl selected.
        mBtnSync.SetStateUp(false);
        mBtnGirl.SetStateUp(true);
        mBtnBoy.SetStateUp(false);
        mTemplateItem = FindItem("TemplateName");
        mYearMenuBG = FindItem("AniYearDrop");
        mMonthMenuBG = FindItem("AniMonthDrop");
        mDayMenuBG = FindItem("AniDayDrop");
        mLoadingGears = (UiAnim2D)FindItem("AniLoading");
    }

    public override void Start()
    {
        base.Start();

        mYearMenu = GetComponent<UiYearMenu>();
        mMonthMenu = GetComponent<UiMonthMenu>();
        mDateMenu = GetComponent<UiDateMenu>();

        // The same TemplateName item is passed for all three item templates.
        mDOBMenu = new DateMenu(this, mYearMenu, mMonthMenu, mDateMenu, mTemplateItem, mTemplateItem, mTemplateItem, mYearMenu._NumOfYears);

        // Menus start hidden; ToggleDOBMenu opens at most one at a time.
        mYearMenu.SetVisibility(false);
        mMonthMenu.SetVisibility(false);
        mDateMenu.SetVisibility(false);

        // Labels start at each menu's default text, which UpdateDate and the submit path treat as
        // "not chosen".
        mTxtDay.SetTextByID(mDateMenu._DefaultText._ID, mDateMenu._DefaultText._Text);
        mTxtMonth.SetTextByID(mMonthMenu._DefaultText._ID, mMonthMenu._DefaultText._Text);
        mTxtYear.SetTextByID(mYearMenu._DefaultText._ID, mYearMenu._DefaultText._Text);
    }

    public override void SetVisibility(bool t)
    {
        base.SetVisibility(t);
        // Showing the form resets the date labels to their defaults and empties the name. The null
        // checks cover a call made before Start has fetched the menus.
        if (t)
        {
            if (mDateMenu != null)
            {
                mTxtDay.SetTextByID(mDateMenu._DefaultText._ID, mDateMenu._DefaultText._Text);
            }

            if (mMonthMenu != null)
            {
                mTxtMonth.SetTextByID(mMonthMenu._DefaultText._ID, mMonthMenu._DefaultText._Text);
            }

            if (mYearMenu != null)
            {
                mTxtYear.SetTextByID(mYearMenu._DefaultText._ID, mYearMenu._DefaultText._Text);
            }

            if (mTxtChildName != null)
            {
                mTxtChildName.SetText(string.Empty);
            }
        }
        else
        {
            // Hiding the form resets it. The exclusive input lock is released only if this panel
            // holds it, so another panel's lock is left alone.
            ClearAllText();

            if (_GlobalExclusiveInt == this)
            {
                SetExclusive(null, null);
            }
        }
    }

    /// <summary>
    /// Opens the form modally with the mask texture. When inNewUser is true, existing children are
    /// not loaded, so the list starts empty.
    /// </summary>
    public void Enable(string inApiKey, bool inNewUser)
    {
        SetExclusive(this, GameSettings.pInstance._MaskTexture);

        SetVisibility(true);

        mApiKey = inApiKey;

        SetDisabled(false);

        mChildLst = new List<string>();

        if (!inNewUser)
        {
            if ((LoginManager.pInstance.pParentInfo != null) && (LoginManager.pInstance.pParentInfo.ChildList != null))
            {
                foreach (UserLoginInfo item in LoginManager.pInstance.pParentInfo.ChildList)
                {
                    mChildLst.Add(item.UserName);
                }
            }
        }

        // Reaching the limit only shows a message here; the form stays open, and the count is
        // checked again at submit.
        if (mChildLst.Count >= _MaxNumChild)
        {
            UiLogIn.ShowDB(UiLogIn.GetStrings()._NumChildError.GetLocalizedString(), gameObject);
        }

        // The sync controls (AniSync, TxtSync, BtnSync) are shown only while the guest account is
        // not yet synced, and the toggle is reset to off each time.
        bool synched = LoginManager.pInstance.CheckGuestAccountSynchedStatus();

        bool visible = !synched;
        UiItem syncItem = FindItem("AniSync");
        if (syncItem != null)
        {
            syncItem.SetVisibility(visible);
        }

        syncItem = FindItem("TxtSync");
        if (syncItem != null)
        {
            syncItem.SetVisibility(visible);
        }

        mBtnSync.SetStateUp(false);
        mBtnSync.SetVisibility(visible);
    }

    public override void Update()
    {
        base.Update();
    }

    /// <summary>
    /// Runs after a year or month pick and acts only when both the year and month labels differ
    /// from their defaults. A day still at its default counts as 1: year 2016, month 2 and no day
    /// give OnDateChange(2016, 2, 1). The day label is then set from whatever the date menu selects
    /// after the change.
    /// </summary>
    public void UpdateDate()
    {
        if (!mTxtYear.GetText().Equals(mYearMenu._DefaultText.GetLocalizedString())
            && (!mTxtMonth.GetText().Equals(mMonthMenu._DefaultText.GetLocalizedString())))
        {
            // Year comes from the year menu's selected item text and month from GetCurrentMonth,
            // not from the labels.
            int year = int.Parse(mYearMenu.GetSelectedItem().GetText());
            int month = mMonthMenu.GetCurrentMonth();
            int day = mTxtDay.GetText().Equals(mDateMenu._DefaultText.GetLocalizedString()) ? 1 : int.Parse(mTxtDay.GetText());
            mDOBMenu.OnDateChange(year, month, day);

            mTxtDay.SetText(mDateMenu.GetSelectedItem().GetText());
        }
    }

    public void SetMasterDB(UiInterface master)
    {
    }


    public override void ProcessClicked(UiItem inItem)
    {
        // Clicks made while any date menu is being dragged are dropped, so releasing a drag does
        // not select an item.
        if ((mMonthMenu.IsDragging()) || (mDateMenu.IsDragging()) || (mYearMenu.IsDragging()))
        {
            return;
        }

        base.ProcessClicked(inItem);

        string name = inItem.GetName();

        // Closing returns control to the parents screen and re-enables it.
        if (name == "BtnClose")
        {
            SetVisibility(false);
            ObjRefManager.pInstance._UiParents.SetVisibility(true);
            ObjRefManager.pInstance._UiParents.enabled = true;
        }
        else if ((inItem == mBtnGirl) || (inItem.GetName() == "TxtGirl"))
        {
            // Tapping either the button or its label selects that gender and clears the other.
            mBtnGirl.SetStateUp(true);
            mBtnBoy.SetStateUp(false);
        }
        else if ((inItem == mBtnBoy) || (inItem.GetName() == "TxtBoy"))
        {
            mBtnGirl.SetStateUp(false);
            mBtnBoy.SetStateUp(true);
        }
        else if (name == "BtnAddPlayer")
        {
            // Submit path; it needs network, otherwise only an alert is shown.
            if (Application.internetReachability != NetworkReachability.NotReachable)
            {
                string playerName = mTxtChildName.GetText();
                // Any space rejects the name: "Sam Lee" splits into two parts, and so does "Sam "
                // (giving "Sam" and an empty string).
                string[] arr = playerName.Split(' ');
                if (string.IsNullOrEmpty(playerName) || arr.Length > 1)
                {
                    Debug.Log("Invalid palyer name\t" + LoginManager.pInstance._Strings._InvalidPlayerName.GetLocalizedString());
                    UiLogIn.ShowDB(LoginManager.pInstance._Strings._InvalidPlayerName.GetLocalizedString(), gameObject);
                    return;
                }

                // Input is disabled before the remaining checks and the server call.
                SetDisabled(true);
                string chlidName = mTxtChildName.GetText().Trim();
                string gender = "Boy";
                if (mBtnGirl.IsUp())
                {
                    gender = "Girl";
                }

                if (string.IsNullOrEmpty(chlidName))
                {
                    UiLogIn.ShowDB(UiLogIn.GetStrings()._InvalidChildName.GetLocalizedString(), gameObject);
                    return;
                }
                 else if (mChildLst.Contains(chlidName, StringComparer.OrdinalIgnoreCase))
                {
                    // The duplicate check ignores case, so "sam" is rejected when "Sam" exists;
                    // {name} in the message is replaced with the entered name.
                    var strMsg = UiLogIn.GetStrings()._ChildNameExist.GetLocalizedString();
                    strMsg = strMsg.Replace("{name}", chlidName);
                    UiLogIn.ShowDB(strMsg, gameObject);
                    return;
                }

                int day = 0;
                int month = 0;
                int year = 0;

                // If any of year, month or day still shows its default text, the date becomes
                // DateTime.MinValue, which yields day 1, month 1, year 1.
                if (mTxtYear.GetText().Equals(mYearMenu._DefaultText.GetLocalizedString()) || mTxtMonth.GetText().Equals(mMonthMenu._DefaultText.GetLocalizedString()) || mTxtDay.GetText().Equals(mDateMenu._DefaultText.GetLocalizedString()))
                {
                    DateTime date = DateTime.MinValue;
                    day = int.Parse(date.ToString("dd"));
                    month = int.Parse(date.ToString("MM"));
                    year = int.Parse(date.ToString("yyyy"));
                }
                else
                {
                    // Otherwise day and year are parsed from the labels, and month comes from the
                    // month menu's current month.
                    day = int.Parse(mTxtDay.GetText());
                    month = mMonthMenu.GetCurrentMonth();
                    year = int.Parse(mTxtYear.GetText());
                }

                Debug.LogWarning(" day : " + day + " month: " + month + " year: " + year + " childName: " + chlidName + " GEN: " + gender);
                // The sync path skips the child-count limit and the loading animation.
                if (mBtnSync.IsUp())
                {
                    mAddedChildName = chlidName;
                    LoginManager.pInstance.ConvertGuest(LoginManager.pInstance.pProductName, chlidName, day, month, year, gender, null, gameObject);
                }
                else
                {
                    mLoadingGears.Play();
                    mLoadingGears.SetVisibility(true);
                    // The limit check is repeated here. With the default _MaxNumChild of 6 and six
                    // existing names, no request is sent and the gears are hidden again.
                    if (mChildLst.Count >= _MaxNumChild)
                    {
                        UiLogIn.ShowDB(UiLogIn.GetStrings()._NumChildError.GetLocalizedString(), gameObject);
                        mLoadingGears.SetVisibility(false);
                    }
                    else
                    {
                        mAddedChildName = chlidName;
                        LoginManager.pInstance.RegisterChild(LoginManager.pInstance.pProductName, mApiKey, chlidName, day, month, year, gender, null, gameObject);
                    }
                }
            }
            else
            {
                GameUtilities.Alert(UiLogIn.GetStrings()._NoNetworkTitleMsg.GetLocalizedString(), UiLogIn.GetStrings()._NoNetworkMsg.GetLocalizedString());
            }
        }
        else if (name == "BtnYearDrop" || name == "BtnDayDrop" || name == "BtnMonthDrop" || name == "AniYear" || name == "AniMonth" || name == "AniDay")
        {
            // Drop-down buttons and their animated backgrounds open the matching menu and close
            // the others.
            ToggleDOBMenu(name);
        }
        else if (name.Contains("YearItem_"))
        {
            // Picking a year or month copies the selection into its label, recomputes the day
            // through UpdateDate, then closes all menus.
            mTxtYear.SetText(mYearMenu.GetSelectedItem().GetText());
            UpdateDate();
            ToggleDOBMenu("CLOSE_ALL_MENU");
        }
        else if (name.Contains("MonthItem_"))
        {
            mTxtMonth.SetText(mMonthMenu.GetSelectedItem().GetText());
            UpdateDate();
            ToggleDOBMenu("CLOSE_ALL_MENU");
        }
        else if (name.Contains("DayItem_"))
        {
            // A day pick skips UpdateDate because year and month are unchanged.
            mTxtDay.SetText(mDateMenu.GetSelectedItem().GetText());
            ToggleDOBMenu("CLOSE_ALL_MENU");
        }
        else if ((name != "BtnScrollUp") && (name != "BtnScrollDown"))
        {
            // TxtSync flips the sync toggle. The scroll buttons are excluded so that paging
            // through a menu keeps it open.
            if (name == "TxtSync")
            {
                mBtnSync.SetStateUp(!mBtnSync.mIsUp);
            }
            else
            {
                if ((mMonthMenu.IsDragging()) || (mDateMenu.IsDragging()) || (mYearMenu.IsDragging()))
                {
                    return;
                }

                // Any other click made outside a drag closes all date menus.
                ToggleDOBMenu("CLOSE_ALL_MENU");
            }
        }
    }

    /// <summary>
    /// Opens at most one date menu together with its background and hides that field's label
    /// underneath. Any other name, such as "CLOSE_ALL_MENU", matches none of the three and closes
    /// them all.
    /// </summary>
    void ToggleDOBMenu(string itemName)
    {
        bool year = itemName == "BtnYearDrop" || itemName == "AniYear";
        bool month = itemName == "BtnMonthDrop" || itemName == "AniMonth";
        bool day = itemName == "BtnDayDrop" || itemName == "AniDay";

        mYearMenu.SetVisibility(year);
        mYearMenuBG.SetVisibility(year);

        mMonthMenu.SetVisibility(month);
        mMonthMenuBG.SetVisibility(month);

        mDateMenu.SetVisibility(day);
        mDayMenuBG.SetVisibility(day);

        mTxtDay.SetVisibility(!day);
        mTxtMonth.SetVisibility(!month);
        mTxtYear.SetVisibility(!year);
    }
    #region NOTIFY

    /// <summary>
    /// Expects an ArrayList with the MembershipUserStatus at index 0 and the WsServiceType at index
    /// 1.
    /// </summary>
    public void OnServiceEvent_RegisterChild_Complete(object inObject)
    {
        mLoadingGears.SetVisibility(false);
        if (inObject != null)
        {
            ArrayList param = (ArrayList)inObject;
            MembershipUserStatus status = (MembershipUserStatus)param[0];
            if (status == MembershipUserStatus.Success)
            {
                // On success the trimmed name joins mChildLst. For a CONVERT_GUEST request, the
                // IS_GUEST_ACCOUNT_SYNCED preference is also set to 1.
                mChildLst.Add(mTxtChildName.GetText().Trim());
                mIsChildAdded = true;
                if ((WsServiceType)param[1] == WsServiceType.CONVERT_GUEST)
                    PlayerPrefs.SetInt("IS_GUEST_ACCOUNT_SYNCED", 1);

                if (Application.internetReachability != NetworkReachability.NotReachable)
                {
                    // The parent login is repeated to refresh ParentLoginInfo, including
                    // ChildList; the form stays disabled until that reply arrives.
                    LoginManager.pInstance.LoginParent(LoginManager.pInstance.pUserName, LoginManager.pInstance.pPassword, string.Empty, LoginManager.pInstance.pLocale, null, gameObject);
                }
                else
                {
                    SetDisabled(false);
                    GameUtilities.Alert(UiLogIn.GetStrings()._NoNetworkTitleMsg._Text, UiLogIn.GetStrings()._NoNetworkMsg._Text);
                }
            }
            else if (status == MembershipUserStatus.UserNameInUse)
            {
                SetInteractive(true);
                // A name-in-use reply to a guest conversion shows the no-guest message instead of
                // the invalid-name one.
                if ((WsServiceType)param[1] == WsServiceType.CONVERT_GUEST)
                {
                    LoginManager.pInstance.ShowOkMessageDialog(UiLogIn.GetStrings()._NoGuestUserPresent.GetLocalizedString(), "OnDBClose", gameObject);
                }
                else
                {
                    Debug.Log(UiLogIn.GetStrings()._InvalidChildName.GetLocalizedString());
                    LoginManager.pInstance.ShowOkMessageDialog(LoginManager.pInstance._Strings._InvalidChildName.GetLocalizedString(), "OnDBClose", gameObject);
                }
            }
            else if (status == MembershipUserStatus.UserRejected)
            {
                // UserRejected and InvalidChildBirthDate both show the invalid date-of-birth
                // message.
                SetInteractive(true);
                LoginManager.pInstance.ShowOkMessageDialog(UiLogIn.GetStrings()._InvalidChildDOB.GetLocalizedString(), "OnDBClose", gameObject);

            }
            else if (status == MembershipUserStatus.InvalidChildBirthDate)
            {
                SetInteractive(true);
                LoginManager.pInstance.ShowOkMessageDialog(UiLogIn.GetStrings()._InvalidChildDOB.GetLocalizedString(), "OnDBClose", gameObject);

            }
            else
            {
                SetInteractive(true);
                // Other statuses only re-enable interaction; ProviderError is the only one of them
                // that also shows a dialog.
                if (status == MembershipUserStatus.ProviderError)
                {
                    LoginManager.pInstance.ShowOkMessageDialog(UiLogIn.GetStrings()._ProviderError.GetLocalizedString(), "OnDBClose", gameObject);
                }
            }
        }
        else
        {
            SetInteractive(true);
            Debug.LogError("WEB SERVICE CALL Child Registration reture empty!!!");
        }
    }

    public void OnServiceEvent_RegisterChild_Error(object inObject)
    {
        Debug.LogError("REGISTER FAILED");
        mLoadingGears.SetVisibility(false);
        SetInteractive(true);
    }

    /// <summary>
    /// When mChildLst holds exactly one name and a child was just added, the reply is treated as a
    /// first login. ParentLoginInfo is replaced from the reply and, on Success, the form hides and
    /// UserNameList is saved if the new child appears in ChildList, without returning to the
    /// parents screen. Any other case, including a failed status, closes the menus and the form and
    /// shows the parents screen.
    /// </summary>
    public void OnServiceEvent_LoginParent_Complete(object inObject)
    {
        if (inObject != null)
        {
            ArrayList param = (ArrayList)inObject;
            // LoginParent DONE, THIS IS A FIRST TIME LOGIN

            if (mChildLst.Count == 1 && mIsChildAdded == true)
            {
                // The index comes from WsParams.LoginParent.LOGIN_INFO.
                LoginManager.pInstance.pParentInfo = (ParentLoginInfo)param[(int)WsParams.LoginParent.LOGIN_INFO];
                if (LoginManager.pInstance.pParentInfo != null && LoginManager.pInstance.pParentInfo.LoginStatus == MembershipUserStatus.Success)
                {

                    SetVisibility(false);
                    if (LoginManager.pInstance.pParentInfo.ChildList != null)
                    {
                        foreach (UserLoginInfo item in LoginManager.pInstance.pParentInfo.ChildList)
                        {
                            if (item.UserName == mAddedChildName)
                            {
                                UserNameList.Save();
                                break;
                            }
                        }
                    }
                    return;
                }
            }

            ToggleDOBMenu("CLOSE_ALL_MENU");
            SetVisibility(false);
            ObjRefManager.pInstance._UiParents.SetVisibility(true);
            ObjRefManager.pInstance._UiParents.enabled = true;
        }
    }

    public void OnServiceEvent_LoginParent_Error(object inObject)
    {
        // A non-null error payload closes the form and returns to the parents screen; a null
        // payload leaves the form as it is.
        if (inObject != null)
        {
            ToggleDOBMenu("CLOSE_ALL_MENU");
            SetVisibility(false);
            ObjRefManager.pInstance._UiParents.SetVisibility(true);
            ObjRefManager.pInstance._UiParents.enabled = true;
        }
    }

    /// <summary>
    /// Named as the callback of the dialogs above; it closes the dialog through UiLogIn and
    /// re-enables input.
    /// </summary>
    public void OnDBClose()
    {
        UiLogIn.pInstance.OnDBClose();
        SetDisabled(false);
    }
    public void OnDisable()
    {
        ClearAllText();
        SetExclusive(null, null);
    }
    #endregion

    #region EXTERNAL_CALL

    /// <summary>
    /// Resets the form: DateMenu is rebuilt, and each date label takes the item its menu now
    /// reports as selected. Gender returns to girl and the name is cleared. Runs when the panel
    /// hides and in OnDisable.
    /// </summary>
    public void ClearAllText()
    {
        mDOBMenu = new DateMenu(this, mYearMenu, mMonthMenu, mDateMenu, mTemplateItem, mTemplateItem, mTemplateItem, mYearMenu._NumOfYears);
        mTxtDay.SetText(mDateMenu.GetSelectedItem().GetText());
        mTxtMonth.SetText(mMonthMenu.GetSelectedItem().GetText());
        mTxtYear.SetText(mYearMenu.GetSelectedItem().GetText());

        mBtnGirl.SetStateUp(true);
        mBtnBoy.SetStateUp(false);
        mTxtChildName.SetText(string.Empty);
    }
    #endregion EXTERNAL_CALL
}
