/*
 * Day scroll menu; its "Date" default text marks a day not yet chosen.
 */
using UnityEngine;

public class UiDateMenu : UiScrollMenu
{
	public LocaleString _DefaultText = new LocaleString("Date");
}
