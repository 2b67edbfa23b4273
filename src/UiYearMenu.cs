/*
 * Scroll menu for picking a year, with a configurable count and placeholder label.
 */
using UnityEngine;

public class UiYearMenu : UiScrollMenu
{
	public int _NumOfYears = 20;

    public LocaleString _DefaultText = new LocaleString("Year"); 
}
