/*
 * Child list menu that unregisters itself from TouchManager after base Start.
 */
using UnityEngine;

public class UiChildLogInMenu : UiMenu
{
	public override void Start()
	{
		base.Start();
		TouchManager.RemoveListener(this);
	}
}
