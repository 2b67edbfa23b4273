/*
 * Gives a UI item's user data a string user ID field.
 */
using UnityEngine;

public class BuddyData : UiItemUserData
{	
	public string	_UserID;
}
