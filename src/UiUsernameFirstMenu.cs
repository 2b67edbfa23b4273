/*
 * First-part column of the username picker, using the UiUsernameMenuBase setup unchanged.
 */
using UnityEngine;

public class UiUsernameFirstMenu : UiUsernameMenuBase
{
	public override void Initialize(UiInterface parentInt)
	{
		base.Initialize(parentInt);
	}
}
