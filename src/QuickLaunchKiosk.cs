/*
 * Opens the quick-launch panel through UiQuickLaunch.Load from any of its three handlers.
 */
using UnityEngine;

public class QuickLaunchKiosk : MonoBehaviour
{
	public void OnActivate()
	{
		Launch();
	}

	public void OnProximity()
	{
		Launch();
	}

	public void OnTrigger()
	{
		Launch();
	}

	private void Launch()
	{
		UiQuickLaunch.Load();
	}
}
