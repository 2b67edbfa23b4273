/*
 * Requests announcements for the configured world when the dashboard opens, then gives the
 * received list to the features menu component on the same object, once.
 */
using UnityEngine;

public class UiDashboardFeatures : UiInterface
{
    public int _WorldID = 4;

	private AnnouncementList mAList = null;		// announcements
	private UiDashboardFeaturesMenu mMenu = null;
	private bool mLoading = true;


    public override void Initialize()
    {
        base.Initialize();
		mMenu = gameObject.GetComponent<UiDashboardFeaturesMenu>();
    }

	public void AListCallback(AnnouncementList aList, System.Object inUserData)
	{
		mAList = aList;
	}

	public void OnOpenUI(string uid)
	{
		
		// create announcement parser
		if (mAList == null)
		{
			// The list comes back through AListCallback, and Update passes it to the menu on a
			// later frame.
			Announcement.Init(_WorldID, AListCallback, null);
		}
	}

    public void OnSetVisibility(bool t)
    {
        SetVisibility(t);
    }

	public override void Update()
	{
		base.Update();
		if (mLoading && mAList != null)
		{
			mLoading = false;
			mMenu.PopulateMenu(mAList);
		}
	}
}
