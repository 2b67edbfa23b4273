/*
 * Second-part column of the username picker, using the UiUsernameMenuBase setup unchanged.
 */
using UnityEngine;

public class UiUsernameSecondMenu : UiUsernameMenuBase
{
	public override void Initialize(UiInterface parentInt)
	{
		base.Initialize(parentInt);
	}
	
}
