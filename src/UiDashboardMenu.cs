/*
 * Generic dashboard menu that adds nothing to UiMenu's behavior.
 */
using UnityEngine;

public class UiDashboardMenu : UiMenu
{
    public UiDashboardMenu()
    {
    }
}
