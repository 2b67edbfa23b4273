/*
 * As each row loads, starts loading its challenge data if the timer is still running, and removes
 * rows that have expired or lack data.
 */
using UnityEngine;

public class UiChallengesMenu : UiMenu
{
    public override void LoadItem(UiItem item)
    {
        base.LoadItem(item);
        UiProfileChallengesData challengeData     = (UiProfileChallengesData)item.GetUserData();
        if(challengeData != null && challengeData.UpdateChallengeTimer())
        {
            challengeData.Load();
        }
        else
        {
            RemoveItem(item);
        }
    }
}
