/*
 * Gender menu whose behavior all comes from UiProfileMenuBase.
 */
using UnityEngine;

public class UiProfileGenderMenu : UiProfileMenuBase
{
	
}
