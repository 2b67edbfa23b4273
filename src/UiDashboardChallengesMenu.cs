/*
 * Dashboard challenges menu that adds nothing to UiMenu's behavior.
 */
using UnityEngine;

public class UiDashboardChallengesMenu : UiMenu
{
    public UiDashboardChallengesMenu()
    {
    }
}
