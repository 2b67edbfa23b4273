/*
 * Country menu whose behavior all comes from UiProfileMenuBase.
 */
using UnityEngine;

public class UiProfileCountryMenu : UiProfileMenuBase
{
	
}
