/*
 * Scroll menu for picking a month; GetCurrentMonth maps index 0 to 1, 11 to 12, and 12 back to 1.
 */
using UnityEngine;

public class UiMonthMenu : UiScrollMenu
{
    public LocaleString _DefaultText = new LocaleString("Month"); 
    public int GetCurrentMonth()
    {
        int month = base.GetSelectedItemIndex();
        month = (month % 12) + 1;
        return month;
    }
}
