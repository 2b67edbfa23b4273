/*
 * Holds a ProfileQuestion and a loaded flag as a menu item's user data.
 */
using UnityEngine;

public class ProfileFavQuestionUserData : UiItemUserData
{
	public ProfileQuestion _QData;
	public bool pLoaded = false;
}
