/*
 * Declares a mood menu that adds only an empty constructor to UiProfileMenuBase.
 */
using UnityEngine;

public class UiProfileMoodMenu : UiProfileMenuBase
{		
	public UiProfileMoodMenu()
	{
		
	}
}
