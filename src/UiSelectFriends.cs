/*
 * Friend picker: it waits for the buddy list, builds one checkbox row per accepted buddy, and
 * reports the chosen user IDs through a delegate. Init may pass earlier challenged IDs, which are
 * shown checked and locked. In multi-select mode a Select All button toggles every remaining row.
 * In single-select mode, picking one row locks all the others. OK and Close both destroy the
 * picker and then invoke their delegate.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class UiSelectFriend : UiInterface
{
    public GameObject _MessageObject = null;
    public string _OkButtonName = "";
    public string _SelectAllButtonName = "";
    public string _TitleTextItemName = "";
    public bool _AllowMultipleSelection = true;
    public bool _UseMask = false;
    public Color _MaskColor = new Color(0.5f, 0.5f, 0.5f, 0.5f);
    public GUISkin _NicknameSkin = null;
    public OnFriendsSelectionDone OnSelectionDone = null;
    public OnFriendsSelectionClose OnSelectionClose = null;

    public LocaleString _SelectAllText = new LocaleString("SELECT ALL");
    public LocaleString _UnSelectAllText = new LocaleString("UNSELECT ALL");

    /// <summary>
    /// True while the button offers SELECT ALL; false after every selectable row has been selected.
    /// </summary>
    private bool mSelectAll = true;
    /// <summary>
    /// User IDs picked in multi-select mode; rows are named by user ID.
    /// </summary>
    private List<string> mSelectedFriendsList = new List<string>();
    /// <summary>
    /// IDs that are shown checked and locked, and kept out of the selection.
    /// </summary>
    private List<string> mPrevChallengedFriends = new List<string>();
    private UiItem mTxtTitle = null;
    private UiItem mBtnOK = null;
    private UiItem mBtnSelectAll = null;
    private UiItem mBtnClose = null;
    private UiItem mTxtNoFriends = null;
    /// <summary>
    /// Makes Update build the rows only once.
    /// </summary>
    private bool mInitialized = false;
    /// <summary>
    /// The single-select mode pick, or null when nothing is picked.
    /// </summary>
    private string mSelectedFriend = null;
    private UiSelectFriendMenu mMenu = null;

    public override void Start()
    {
        base.Start();

        if (!BuddyList.pIsReady)
        {
            BuddyList.Init();
        }

        // Input stays off until Update finds the buddy list ready.
        SetInteractive(false);
        mBtnOK = FindItem(_OkButtonName);
        mTxtTitle = FindItem(_TitleTextItemName);
        mBtnClose = FindItem("BtnClose");
        mBtnSelectAll = FindItem(_SelectAllButtonName);
        mTxtNoFriends = FindItem("TxtNoFriends");
        mMenu = GetComponent<UiSelectFriendMenu>();

        // OK starts disabled because nothing is selected yet.
        if (mBtnOK != null)
            mBtnOK.SetDisabled(true);

        if (_UseMask)
        {
            SetExclusive(this, _MaskColor);
        }

        if (!_AllowMultipleSelection)
        {
            mBtnSelectAll.SetVisibility(false);
        }
    }

    public void Init(List<string> inChallengedFriends, GameObject msgObject)
    {
        if (inChallengedFriends != null)
        {
            // A null argument keeps the empty list, so the Contains checks below still work.
            mPrevChallengedFriends = inChallengedFriends;
        }

        _MessageObject = msgObject;
        if (!BuddyList.pIsReady)
        {
            BuddyList.Init();
        }
    }

    public void SetOkButtonText(LocaleString okBtnText)
    {
        // Looks the button up when Start has not yet stored it.
        if (mBtnOK == null)
        {
            mBtnOK = FindItem(_OkButtonName);
        }

        if (mBtnOK != null)
        {
            mBtnOK.SetTextByID(okBtnText._ID, okBtnText._Text);
        }
    }

    public void SetTitleText(LocaleString titleText)
    {
        if (mTxtTitle == null)
        {
            // Looks the item up when Start has not yet stored it.
            mTxtTitle = FindItem(_TitleTextItemName);
        }

        if (mTxtTitle != null)
        {
            mTxtTitle.SetTextByID(titleText._ID, titleText._Text);
        }
    }

    public override void Update()
    {
        base.Update();

        // Runs once, on the first frame the buddy list is ready.
        if (!mInitialized && BuddyList.pIsReady)
        {
            mInitialized = true;
            SetInteractive(true);
            UiCursorManager.SetDefaultCursor("Arrow", true);
            foreach (Buddy buddy in BuddyList.pList)
            {
                if (buddy.Status == BuddyStatus.ACCEPTED)
                {
                    UiItem item = DuplicateItem("TemplateItem");
                    // The row is named by user ID, so ProcessClicked reads a checkbox's parent
                    // name as the buddy's ID.
                    item.SetName(buddy.UserID);
                    item.SetVisibility(true);
                    string displayName = buddy.DisplayName;
                    UiText txtBuddyName = (UiText)item.FindChildItem("TxtPlayerName");
                    txtBuddyName.SetText(displayName);
                    mMenu.AddItem(item);

                    if (mPrevChallengedFriends.Contains(buddy.UserID))
                    {
                        // Earlier challenged friends show the down (checked) state and have every
                        // child disabled, so they can't be toggled.
                        UiToggleButton checkBoxButton = (UiToggleButton)item.FindChildItem("AniCheckBox");
                        checkBoxButton.SetStateUp(false);
                        for (int i = 0; i < item.GetNumChildren(); ++i)
                        {
                            item.FindChildItemAt(i).SetDisabled(true);
                        }
                    }
                }
            }

            // Example: 3 rows with 3 earlier challenged IDs leaves nothing to select, so Select
            // All is disabled.
            if (mPrevChallengedFriends.Count == mMenu.GetNumItems())
            {
                mBtnSelectAll.SetDisabled(true);
            }

            mTxtNoFriends.SetVisibility(mMenu.GetNumItems() == 0);
        }
    }

    public override void ProcessClicked(UiItem item)
    {
        base.ProcessClicked(item);

        if (item.GetName() == "AniCheckBox")
        {
            string buddyName = item.GetParentItem().GetName();
            if (_AllowMultipleSelection)
            {
                // A second click on a selected row removes it, so the button offers SELECT ALL
                // again.
                if (mSelectedFriendsList.Contains(buddyName))
                {
                    mSelectedFriendsList.Remove(buddyName);
                    mBtnSelectAll.SetText(_SelectAllText.GetLocalizedString());
                    mSelectAll = true;
                }
                else
                {
                    mSelectedFriendsList.Add(buddyName);
                    if (mBtnSelectAll != null)
                    {
                        // Example: 5 rows and 2 earlier challenged IDs; picking the third
                        // remaining friend gives 3 + 2 = 5, so the button flips to UNSELECT ALL.
                        if (mSelectedFriendsList.Count + mPrevChallengedFriends.Count == mMenu.GetNumItems())
                        {
                            mBtnSelectAll.SetText(_UnSelectAllText.GetLocalizedString());
                            mSelectAll = false;
                        }
                        else
                        {
                            mBtnSelectAll.SetText(_SelectAllText.GetLocalizedString());
                            mSelectAll = true;
                        }
                    }
                }

                if (mBtnOK != null)
                {
                    mBtnOK.SetDisabled(mSelectedFriendsList.Count == 0);
                }
            }
            else
            {
                // The first click picks this buddy, and the next click clears the pick, since only
                // the picked row stays enabled.
                if (string.IsNullOrEmpty(mSelectedFriend))
                {
                    mSelectedFriend = buddyName;
                }
                else
                {
                    mSelectedFriend = null;
                }

                for (int i = 0; i < mMenu.GetNumItems(); i++)
                {
                    UiItem buddyItem = mMenu.FindItemAt(i);
                    // While a pick exists, every other row is locked; with no pick, all rows are
                    // enabled.
                    if (mSelectedFriend != null && !string.Equals(mSelectedFriend, buddyItem.GetName()))
                    {
                        SetChildrenDisabled(buddyItem, true);
                    }
                    else
                    {
                        SetChildrenDisabled(buddyItem, false);
                    }
                }

                if (mBtnOK != null)
                {
                    mBtnOK.SetDisabled(string.IsNullOrEmpty(mSelectedFriend));
                }
            }
        }
        else if (item == mBtnOK)
        {
            if (_UseMask)
            {
                UiInterface.SetExclusive(null, null);
            }
            // Unity's Destroy takes effect at the end of the frame, so the delegate below still
            // runs on a live object.
            Destroy(this.gameObject);
            // Single-selection mode reports its one pick as a list.
            if (OnSelectionDone != null)
            {
                OnSelectionDone(_AllowMultipleSelection ? mSelectedFriendsList : new List<string> { mSelectedFriend });
            }
        }
        else if (item == mBtnClose)
        {
            if (_UseMask)
            {
                UiInterface.SetExclusive(null, null);
            }
            Destroy(this.gameObject);
            if (OnSelectionClose != null)
            {
                // Closing reports no selection, only that the picker was dismissed.
                OnSelectionClose();
            }
        }
        else if (item == mBtnSelectAll)
        {
            // Flipping to false selects everything; flipping back to true clears the selection.
            mSelectAll = !mSelectAll;
            if (mSelectAll)
            {
                mBtnSelectAll.SetText(_SelectAllText.GetLocalizedString());
            }
            else
            {
                mBtnSelectAll.SetText(_UnSelectAllText.GetLocalizedString());
            }

            // The list is rebuilt from scratch, so earlier single clicks don't leave duplicates.
            mSelectedFriendsList.Clear();
            for (int i = 0; i < mMenu.GetNumItems(); i++)
            {
                UiItem buddyItem = mMenu.FindItemAt(i);
                // Earlier challenged rows keep their locked checked state and never enter the
                // list.
                if (!mPrevChallengedFriends.Contains(buddyItem.GetName()))
                {
                    if (!mSelectAll)
                    {
                        mSelectedFriendsList.Add(buddyItem.GetName());
                    }

                    UiToggleButton checkBoxButton = (UiToggleButton)buddyItem.FindChildItem("AniCheckBox");
                    if (checkBoxButton != null)
                    {
                        // The up state is used for an unchecked box, so mSelectAll true unchecks
                        // the row.
                        checkBoxButton.SetStateUp(mSelectAll);
                    }
                }
            }

            if (mBtnOK != null)
            {
                // OK enables only when Select All actually added at least one friend.
                mBtnOK.SetDisabled(mSelectedFriendsList.Count == 0);
            }
        }
    }

    /// <summary>
    /// Sets the disabled state on each direct child of a row; a null row is ignored.
    /// </summary>
    private void SetChildrenDisabled(UiItem inItem, bool isDisable)
    {
        if (inItem != null)
        {
            for (int i = 0; i < inItem.GetNumChildren(); i++)
            {
                inItem.FindChildItemAt(i).SetDisabled(isDisable);
            }
        }
    }
}
