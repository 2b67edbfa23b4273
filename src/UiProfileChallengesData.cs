/*
 * Shows one challenge entry in a profile list: the challenger's name next to a fixed challenge
 * text, and the time left until the challenge expires. Load first looks the challenger up in the
 * buddy list. If that fails, it asks the web service for the display name, and ServiceEventHandler
 * writes the reply into the text item. UpdateChallengeTimer is meant to be polled; it refreshes
 * the four countdown fields and reports whether time remains. Callers format those fields
 * themselves and pass the result to DisplayTime.
 */
using System;
using UnityEngine;

public class UiProfileChallengesData : UiItemUserData
{
    public ChallengeInfo _Challenge;
    /// <summary>
    /// These four countdown fields are written only by UpdateChallengeTimer, and each holds a
    /// rounded-up total.
    /// </summary>
    public int _DaysLeft;
    public int _HoursLeft;
    public int _MinutesLeft;
    public int _SecondsLeft;
    private float mTimer;
    /// <summary>
    /// mIsLoading blocks a second request while one is in flight; mIsReady stops further loading
    /// once a name has been shown.
    /// </summary>
    private bool mIsLoading;
    private bool mIsReady;
    private string mChallengeTxt;
    private UiItem mTxtChallenge;
    private UiItem mTxtChallengeTime;

    public UiProfileChallengesData(ChallengeInfo challengeInfo, UiItem template, string challengeTxt,
        AvPhotoManager inPhotoManager, string inChallengeTextItem, string inChallengeTimeItem)
    {
        mChallengeTxt = challengeTxt;
        _Challenge = challengeInfo;
        // The template itself becomes this entry's item, so the two child lookups below search
        // inside it. Either lookup may find nothing, which is why every setter checks for null.
        _Item = template;
        mTxtChallenge = _Item.FindChildItem(inChallengeTextItem);
        mTxtChallengeTime = _Item.FindChildItem(inChallengeTimeItem);
    }
    
    /// <summary>
    /// Does nothing until BuddyList is ready, so it can be called again later.
    /// </summary>
    public void Load()
    {
        if (!mIsLoading && !mIsReady)
        {
            string ChallengerUserID = _Challenge.UserID.ToString() ;

            // Load name
            if (BuddyList.pIsReady)
            {
                Buddy challengerBuddy = BuddyList.pInstance.GetBuddy(ChallengerUserID);
                if (challengerBuddy != null && mTxtChallenge != null)
                {
                    mIsReady = true;
                    string name = challengerBuddy.DisplayName;
                    mTxtChallenge.SetText(name + " " + mChallengeTxt);
                }
            }

            bool displayNameNotDone = false;
            if (!displayNameNotDone && !mIsReady && BuddyList.pIsReady)
            {
                mIsLoading = true;
                // The user ID travels as the request's user data so the handler knows which buddy
                // to update.
                WsWebService.GetDisplayNameByUserID(ChallengerUserID, ServiceEventHandler, ChallengerUserID);
            }
        }
    }

    void OnChallengerPhotoLoaded(Texture tex, object inUserData)
    {
        // The cast throws unless the caller passed a UiItem as user data.
        UiItem photo = (UiItem)inUserData;
        if (photo != null)
            photo.SetTexture(tex);
    }

    void ServiceEventHandler(WsServiceType inType, WsServiceEvent inEvent, float inProgress, object inObject, object inUserData)
    {
        if (inEvent == WsServiceEvent.COMPLETE)
        {
            mIsLoading = false;
            // inUserData is the ID string passed from Load, and inObject is the name.
            string challengerUserID = (string)inUserData;

            Buddy challengerBuddy = BuddyList.pInstance.GetBuddy(challengerUserID);
            if (challengerBuddy != null)
            {
                challengerBuddy.DisplayName = (string)inObject;
            }

            UpdateName((string)inObject);
        }
        else if (inEvent == WsServiceEvent.ERROR)
        {
            // Clearing the flag on error lets a later Load retry.
            mIsLoading = false;
            Debug.LogError("Error!!! while downloading user name for " + (string)inUserData);
        }
    }

    void UpdateName(string inName)
    {
        if (mTxtChallenge != null)
        {
            mTxtChallenge.SetText(inName + " " + mChallengeTxt);
        }
    }

    public bool UpdateChallengeTimer()
    {
        DateTime CurrentTimeDateTime = ServerTime.pCurrentTime;
        TimeSpan remainingDateTime = _Challenge.ExpirationDate - CurrentTimeDateTime;
        // Each field holds the whole-unit total, not a clock part, rounded up: with 1 h 30 min
        // left, days is 1, hours 2, minutes 90 and seconds 5400.
        _DaysLeft = (int)remainingDateTime.TotalDays;
        _HoursLeft = (int)remainingDateTime.TotalHours;
        _MinutesLeft = (int)remainingDateTime.TotalMinutes;
        _SecondsLeft = (int)remainingDateTime.TotalSeconds;

        // Rounding runs from seconds up to days, so each step sees the corrected smaller unit.
        // With exactly 2 h left, hours stays 2 and days becomes 1.
        if (_SecondsLeft > _MinutesLeft * 60)
        {
            _MinutesLeft += 1;
        }

        if (_MinutesLeft > _HoursLeft * 60)
        {
            _HoursLeft += 1;
        }

        if (_HoursLeft > _DaysLeft * 24)
        {
            _DaysLeft += 1;
        }
        // Returns false once no time is left; a past expiry gives a negative span, so false at
        // once.
        mTimer += Time.deltaTime;
        if (remainingDateTime.TotalSeconds <= 0)
        {
            return false;
        }       
        return true;
    }

    public void DisplayTime(string remainingTime)
    {
        if (mTxtChallengeTime != null)
        {
            mTxtChallengeTime.SetText(remainingTime);
        }
    }
}
