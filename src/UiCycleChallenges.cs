/*
 * Lists incoming challenge invitations for the logged-in child and lets the player accept or
 * reject each one. Start loads the child's message board asynchronously. OnMessegeListReady
 * deserializes the challenge messages, flashes the buddy-list challenge button if any challenge
 * lacks a seen flag, and rebuilds the scroll menu with one template copy per challenge. Accepting
 * stores the active challenge and loads the SpaceCycle level; rejecting removes the row and keeps
 * the scroll position in range. Showing the panel while a parent is logged in marks every listed
 * challenge as seen.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


public class UiCycleChallenges : UiInterface
{
    MessageListInstance mMessageBoard = null;
    UiCycleChallengesMenu mMenu = null;
    UiItem mNoMessageTxtItem = null;
    /// <summary>
    /// Invite text templates keyed by game id; an entry whose _GameID is -1 serves as the default.
    /// </summary>
    public ChallengeInviteMessageData[] _ChallengeMessage;

    /// <summary>
    /// Stores messages as plain objects; only ChallengeInfo entries are added, and GetMessages
    /// filters them by exact type.
    /// </summary>
    List<System.Object> mCombinedListMessages = new List<System.Object>();

    public LocaleString _NoDisplayNameText = new LocaleString("Another Blaster");
    /// <summary>
    /// Name of the row template that is duplicated for each challenge; ProcessClicked also uses it
    /// to recognise clicks on a row's buttons.
    /// </summary>
    public string _ChallengeMessageTemplateName = "TempChallenge";
    public LocaleString _ChallengeTabNoMessageText = new LocaleString("No Challenge Messages To Display");
    public LocaleString _UnlockLessons = new LocaleString("Please unlock the lesson to accept the challenge");

    public override void Initialize()
    {
        base.Initialize();

        mNoMessageTxtItem = FindItem("TxtNoChallenges");

        ChallengeInfo.Init();
    }

    public override void Start()
    {
        base.Start();

        mMenu = gameObject.GetComponent<UiCycleChallengesMenu>();

        // The board is keyed by the child ID; OnMessegeListReady runs once the messages are
        // available.
        mMessageBoard = MessageListInstance.Load(LoginManager.pInstance.pChildID, "MBOnlineProfile", OnMessegeListReady);
    }

    void OnMessegeListReady()
    {
        // Cleared first so that reloading the board does not duplicate entries.
        mCombinedListMessages.Clear();

        if (mMessageBoard.mCombinedMessages == null)
        {
            UtDebug.Log("Combined Message list is null");
            return;
        }
        bool showNewChallengeNotification = false;
        foreach (CombinedListMessage mb in mMessageBoard.mCombinedMessages)
        {
            // Only eChallenge messages are handled; other message types are skipped.
            switch ((CombinedMessageType)mb.MessageType)
            {
                case CombinedMessageType.eChallenge:
                    ChallengeInfo challenge = WsWebService.ServiceCall.ProcessResultValue<ChallengeInfo>(mb.MessageBody);
                    if (challenge != null)
                    {
                        mCombinedListMessages.Add(challenge);
                        // The seen flag is stored under the child ID joined with the challenge ID;
                        // a missing value of 0 counts as unseen.
                        if (PairDataPlayerPrefs.GetInt(LoginManager.pInstance.pChildID+challenge.ChallengeID, 0) == 0)
                        {
                            showNewChallengeNotification = true;
                        }
                    }
                    else
                    {
                        UtDebug.LogError("ChallengeInfo is null (failed to deserialize)");
                    }
                    break;
            }
        }
        
        if(showNewChallengeNotification)
        {
            UiBuddyList.pInstance.FlashChallengeButton();
        }

        // The menu is emptied before rows are rebuilt from the refreshed list.
        mMenu.ClearItems();
        AddChallengeMessages();
    }

    void AddChallengeMessages()
    {
        List<ChallengeInfo> challengeInfoMessages = GetMessages<ChallengeInfo>();
        SetNoMessageTextVisible(challengeInfoMessages.Count == 0);

        if (challengeInfoMessages.Count == 0)
        {
            return;
        }

        foreach (ChallengeInfo challenge in challengeInfoMessages)
        {
            AddChallengeItem(challenge);
        }
    }

    /// <summary>
    /// Compares exact runtime types, so instances of subclasses of TYPE are not returned.
    /// </summary>
    List<TYPE> GetMessages<TYPE>()
    {
        List<TYPE> messageList = new List<TYPE>();
        foreach (System.Object message in mCombinedListMessages)
        {
            if (message.GetType() == typeof(TYPE))
            {
                messageList.Add((TYPE)message);
            }
        }

        return messageList;
    }

    public UiItem AddChallengeItem(ChallengeInfo challenge)
    {
        // Each challenge gets a visible copy of the template, with ChallengeUserData attached
        // before Load so the menu can later refresh or remove the row.
        UiItem messageItem = DuplicateItem(_ChallengeMessageTemplateName);
        messageItem.SetVisibility(true);

        mMenu.AddItem(messageItem);
        ChallengeUserData userData = new ChallengeUserData(challenge, string.Empty,
                                                            null, _NoDisplayNameText);
        messageItem.SetUserData(userData);
        userData.Load();
        return null;
    }

    /// <summary>
    /// Returns a random message based on the game type.
    /// </summary>
    public string GetChallengeMessage(int gameID, int inLevelID, int points)
    {
        // An exact game-id match always wins, and the last such match is kept; a -1 entry is taken
        // only while nothing has matched yet. For entries [-1, 5, -1], gameID 5 picks the 5 entry
        // and gameID 3 picks the first -1 entry.
        string message = null;
        ChallengeInviteMessageData challengeMessage = null;
        foreach (ChallengeInviteMessageData msg in _ChallengeMessage)
        {
            if (msg._GameID == gameID || (challengeMessage == null && msg._GameID == -1))
            {
                challengeMessage = msg;
            }
        }

        if (challengeMessage != null)
        {
            message = challengeMessage._MessageText.GetLocalizedString();
            // points fills both placeholders: [Time] gets it formatted as a timer and [Points]
            // gets the raw number. Returns null when no template matches.
            message = message.Replace("[Time]", UtUtilities.GetTimerString(points));
            message = message.Replace("[Points]", points.ToString());
            message = message.Replace("[GameName]", GameSettings.pInstance.GetSubjectName(inLevelID));
        }
        return message;
    }

    public void RemoveFromList(CombinedMessageType type, object listItem)
    {
        // Removes the first stored entry equal to listItem.
        mCombinedListMessages.Remove(listItem);
    }

    public override void ProcessClicked(UiItem item)
    {
        UiItem parentItem = item.GetParentItem();

        base.ProcessClicked(item);

        string itemName = item.GetName();
        string parentItemName = parentItem != null ? parentItem.GetName() : string.Empty;

        // Clicks on a row's buttons are recognised through the parent item's template name.
        if (parentItemName == _ChallengeMessageTemplateName)
        {
            if (itemName == "BtnYes")
            {
                if (parentItem != null)
                {
                    ChallengeUserData userData = (ChallengeUserData)parentItem.GetUserData();
                    
                    // Acceptance requires the challenge's game level lesson to be unlocked;
                    // otherwise an OK dialog appears that calls OnDBClose on this object.
                    if( GameSettings.pInstance.IsLessonUnlocked(userData._Challenge.ChallengeGameInfo.GameLevelID) )
                    {
                        if (userData != null && userData._Challenge != null)
                        {
                            if(GameSettings.pInstance.pUserAchievement)
                                GameSettings.pInstance.pUserAchievement.ProcessAchieveMents(AchieveMentType.AcceptChallenges,0);
                                
                            // The accept call passes no callbacks; the challenge is then stored in
                            // the static pActiveChallenge before the level loads.
                            WsWebService.AcceptChallenge(userData._Challenge.ChallengeID, -1, null, null);
                            ChallengeInfo.pActiveChallenge = userData._Challenge;
                            SetVisibility(false);
                            UiBuddyList.pInstance.SetVisibility(false);
                            RsResourceManager.LoadLevel("SpaceCycle");
                        }
                    }
                    else
                    {
                        LoginManager.pInstance.ShowOkMessageDialog(_UnlockLessons.GetLocalizedString(), "OnDBClose", gameObject);
                    }
                }
            }
            else if (itemName == "BtnNo")
            {
                if (parentItem != null)
                {
                    ChallengeUserData userData = (ChallengeUserData)parentItem.GetUserData();
                    if (userData != null && userData._Challenge != null)
                    {
                        // Rejection is sent to the service, then the row is removed from both the
                        // menu and the list, and the empty-list text is updated.
                        WsWebService.RejectChallenge(userData._Challenge.ChallengeID, -1, null, null);
                        RemoveFromItem(parentItem);
                        RemoveFromList(CombinedMessageType.eChallenge, userData._Challenge);
                        SetNoMessageTextVisible(mMenu.GetNumItems() == 0);
                    }
                }
            }
        }

        if (itemName == "BtnClose")
        {
            SetVisibility(false);
            // Returns to the social panel inside the cycle game, or to the title screen otherwise.
            if (CycleGameManager.pInstance != null) CycleGameManager.pInstance._UiSocial.SetVisibility(true);
            else ObjRefManager.pInstance._UiTitle.SetVisibility(true);
        }
    }

    /// <summary>
    /// Keeps the scroll top index valid after a removal. For example, with 10 items, 3 per page and
    /// top 7, removing one leaves 9; since 7+3 is greater than 9, top becomes 6. The result is
    /// clamped to at least 0 and below the item count.
    /// </summary>
    void RemoveFromItem(UiItem item)
    {
        if (item != null)
        {
            int topItemIdx = 0;
            if (mMenu.GetNumItems() > 0)
            {
                topItemIdx = mMenu.GetTopItemIdx();
            }

            mMenu.RemoveItem(item);

            int numItems = mMenu.GetNumItems();
            if (numItems > 0)
            {
                if (topItemIdx + mMenu.GetNumItemsPerPage() > numItems)
                {
                    topItemIdx = numItems - mMenu.GetNumItemsPerPage();
                    topItemIdx = topItemIdx < 0 ? 0 : topItemIdx;
                }

                mMenu.SetTopItemIdx(topItemIdx < numItems ? topItemIdx : numItems - 1);
            }
        }
    }

    void SetNoMessageTextVisible(bool visible)
    {
        if (mNoMessageTxtItem != null)
        {
            if (visible)
            {
                LocaleString txt = _ChallengeTabNoMessageText;
                if (txt != null)
                {
                    mNoMessageTxtItem.SetText(txt.GetLocalizedString());
                }
            }
            mNoMessageTxtItem.SetVisibility(visible);
        }
    }

    /// <summary>
    /// Function dispatched when the generic DB is closed...
    /// </summary>
    void OnDBClose()
    {
        LoginManager.DestroyGenericDB(null);
    }
    
    public bool IsChallengesAvailable()
    {
        return mCombinedListMessages.Count > 0;
    }
    
    public override void SetVisibility(bool t)
    {
        base.SetVisibility(t);
        // Only when the panel is shown with a parent logged in does each challenge without a seen
        // flag get flag 1, so the next board load does not flash the button for it.
        if(t && LoginManager.pInstance.pIsParentLoggedIn)
        {
            int nNew = 0;
            foreach (ChallengeInfo challenge in mCombinedListMessages)
            {
                if (PairDataPlayerPrefs.GetInt(LoginManager.pInstance.pChildID+challenge.ChallengeID, 0) == 0)
                {
                    nNew--;
                    PairDataPlayerPrefs.SetInt(LoginManager.pInstance.pChildID+challenge.ChallengeID, 1);
                }
            }
        }
    }
}
