/*
 * Popup listing one user's open challenges; each row shows a message and a countdown, with Yes to
 * accept and No to reject. DisplayUserChallenges must be called first: it stores the owning
 * profile challenge UI, whose challenge list and time texts the click and update code rely on, and
 * it adds a row for each unexpired challenge from that user. Accepting closes both UIs and loads
 * the game's scene. Rejecting removes the row and the challenge, then keeps the scroll position in
 * range. Update refreshes the visible countdowns every frame and drops expired rows.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UiChallenges : UiInterface
{
    /// <summary>
    /// Message templates chosen by game ID, with an entry whose _GameID is -1 as the fallback; see
    /// GetChallengeMessage.
    /// </summary>
    public ChallengeInviteMessageData[]         _ChallengeMessage           = null;
    public int _AcceptChallengeAchievementID = 133;
    
	private UiChallengesMenu 					mMenu						= null;
	private UiProfileChallenges 					mProfileChallengeUI			= null;
	private UiItem								mCloseBtn					= null;
	
    #region Initialization
    public override void Initialize()
    {
        base.Initialize();
        
        mCloseBtn               = FindItem("CloseBtn");
        mMenu                   = gameObject.GetComponent<UiChallengesMenu>();
     }
    #endregion



    #region Event Handling
    public override void ProcessClicked(UiItem item)
    {
        base.ProcessClicked(item);
        if(item == mCloseBtn)
        {
            Destroy(gameObject);
        }
        else if (item.GetName() == "YesBtn")
        {
            UiItem rowItem              = item.GetParentItem();
            if(rowItem!=null)
            {
                UiProfileChallengesData data        = (UiProfileChallengesData) rowItem.GetUserData();
                if(data !=null&& data._Challenge != null)
                {
					// The accept achievement is recorded only for challenges still in the INVITED
					// state.
					if(data._Challenge.GetState() == ChallengeState.INVITED)
					{
						UserAchievementTask.Set(_AcceptChallengeAchievementID, 0, string.Empty);
					}
					
                    WsWebService.AcceptChallenge(data._Challenge.ChallengeID, -1, null, null);
                    // Stored as the active challenge, which UiChallengeEnd reads for its
                    // completion check and win text.
                    ChallengeInfo.pActiveChallenge  = data._Challenge;
                    
                    Destroy(gameObject);
                    Destroy(mProfileChallengeUI.gameObject);
                    
                    AvAvatar.SetActive(false);
                    UiCursorManager.SetDefaultCursor("Loading", true);
                    
                    string sceneName    = ChallengeInfo.GetSceneName(data._Challenge.ChallengeGameInfo.GameID);
                    
                    RsResourceManager.LoadLevel(sceneName);
                }
            }
        }
        else if (item.GetName() == "NoBtn")
        {
            UiItem rowItem              = item.GetParentItem();
            if(rowItem!=null)
            {
                UiProfileChallengesData data        = (UiProfileChallengesData) rowItem.GetUserData();
                if(data != null && data._Challenge != null)
                {
                    // The top index is read before the row is removed, so the view can stay near
                    // the same place.
                    int currPageTopIdx  = 0;
                    if(mMenu.GetNumItems() > 0)
                    {
                        currPageTopIdx  = mMenu.GetTopItemIdx();
                    }
                    
                    WsWebService.RejectChallenge(data._Challenge.ChallengeID, -1, null, null);
                    mMenu.RemoveItem(rowItem);
                    
                    if(mProfileChallengeUI.pChallenges.Contains(data._Challenge))
                    {
                        mProfileChallengeUI.pChallenges.Remove(data._Challenge);
                        mProfileChallengeUI.PopulateMenu();
                    }
                    
                    int numberOfItems   = mMenu.GetNumItems();
                    
                    // Keeps the last page full. With 5 items left, 4 per page and a top index of
                    // 3, 3+4 exceeds 5, so the top becomes 1; a negative result becomes 0.
                    if(numberOfItems > 0)
                    {
                        if(currPageTopIdx+mMenu.GetNumItemsPerPage() > numberOfItems)
                        {
                            currPageTopIdx  = numberOfItems - mMenu.GetNumItemsPerPage();
                            currPageTopIdx  = currPageTopIdx < 0 ? 0 : currPageTopIdx;
                        }
                        
                        mMenu.SetTopItemIdx(currPageTopIdx < numberOfItems ? currPageTopIdx : numberOfItems-1);
                    }
                }
            }
        }
    }

    public void DisplayUserChallenges(UiProfileChallenges profileChallengeUI, string inUserID)
    {
        mProfileChallengeUI   = profileChallengeUI;
        
        // A row is added only when the challenge's UserID string equals inUserID and its
        // expiration is later than the current server time.
        foreach(ChallengeInfo challenge in profileChallengeUI.pChallenges)
        {
            if(challenge.UserID.ToString() == inUserID)
            {
                if(challenge.ExpirationDate > ServerTime.pCurrentTime)
                {
					AddChallenge(challenge);
				}
			}
        }
    }

    public void AddChallenge(ChallengeInfo challenge)
    {
        // Each row is a visible copy of the "Challenge" template. Its UiProfileChallengesData
        // names the TxtMessage and TxtTimeRemaing children that receive the message and countdown.
        UiItem listItem                       = DuplicateItem("Challenge");
        listItem.SetVisibility(true);
        mMenu.AddItem(listItem);

        string message                      = GetChallengeMessage(challenge.ChallengeGameInfo.GameID, challenge.Points);

		UiProfileChallengesData challengesData 
												= new UiProfileChallengesData(challenge, listItem,
																					message, null, "TxtMessage", "TxtTimeRemaing");
		listItem.SetUserData(challengesData);
    }
	/// <summary>
	/// A template whose _GameID matches replaces any earlier choice, while a -1 entry is taken only
	/// if nothing has been chosen yet. Returns null when no template applies; otherwise it fills
	/// [Time] with points formatted as a timer string, plus [Points] and [GameName].
	/// </summary>
	public string GetChallengeMessage(int gameID, int points)
    {
        string message      = null;
        ChallengeInviteMessageData defaultMessage = null;
        foreach(ChallengeInviteMessageData msgData in _ChallengeMessage)
        {
            if(msgData._GameID == gameID || (defaultMessage == null && msgData._GameID == -1))
            {
                defaultMessage  = msgData;
            }
        }
        
        if(defaultMessage != null)
        {
            message  = defaultMessage._MessageText.GetLocalizedString();
            message  = message.Replace("[Time]", UtUtilities.GetTimerString(points));
            message  = message.Replace("[Points]", points.ToString());
            message  = message.Replace("[GameName]", ChallengeInfo.GetGameTitle(gameID));
        }
        
        return message;
    }
	#endregion
	
	
    public override void Update()
    {
        base.Update();
        
        if(mMenu != null && mMenu.GetNumItems() > 0)
        {
            int currPageTopIdx          = mMenu.GetTopItemIdx();
            // Visits only the rows on the current page that exist.
            for(int i=currPageTopIdx; i<(currPageTopIdx+mMenu.GetNumItemsPerPage()) && i<mMenu.GetNumItems(); i++)
            {
                UiItem rowItem          = mMenu.FindItemAt(i);
                UiProfileChallengesData	data	= (UiProfileChallengesData)rowItem.GetUserData();
                // Rows that are expired or lack data are removed, and i is stepped back so the row
                // that moves into this slot is still checked.
                if(data == null || (!data.UpdateChallengeTimer()))
                {
                    mMenu.RemoveItem(rowItem);
                    --i;
                    continue;
                }
                
                // Shows seconds when _SecondsLeft is 60 or less, using the singular text at
                // exactly 1. Otherwise it shows minutes when _MinutesLeft is at most 60, hours
                // when _HoursLeft is at most 24, and days beyond that.
                if(data._SecondsLeft <= 60)
                {
                    if(data._SecondsLeft == 1)
                    {
                        data.DisplayTime(data._SecondsLeft+" "+mProfileChallengeUI._OneSecondLeftText.GetLocalizedString());
                    }
                    else
                    {
                        data.DisplayTime(data._SecondsLeft+" "+mProfileChallengeUI.pSecondsLeftText);
                    }
                }
                else if(data._MinutesLeft <= 60)
                {
                    data.DisplayTime(data._MinutesLeft+" "+mProfileChallengeUI.pMinutesLeftText);
                }
                else if(data._HoursLeft <= 24)
                {
                    data.DisplayTime(data._HoursLeft+" "+mProfileChallengeUI.pHoursLeftText);
                }
                else
                {
                    data.DisplayTime(data._DaysLeft+" "+mProfileChallengeUI.pDaysLeftText);
                }
            }
        }
    }
}
