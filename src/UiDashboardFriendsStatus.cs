/*
 * Dashboard panel that sets up its friend photo manager and requests buddy statuses.
 */
using UnityEngine;

public class UiDashboardFriendsStatus : UiInterface
{
	public AvPhotoManager pPhotoMgr = null;

	public override void Initialize()
	{
		base.Initialize();
		pPhotoMgr = AvPhotoManager.Init("PfMessagePhotoMgr");

		BuddyList.GetBuddyStatusList();
	}

    public void OnSetVisibility(bool t)
    {
        SetVisibility(t);
    }
}
