using UnityEngine;

/// <summary>
/// Attached to each announcement row so a click can open its dialog.
/// </summary>
public class AnnouncementUserData : UiItemUserData
{
	public Announcement mAnnouncement;
	public string mMessage = string.Empty;
};

public class UiDashboardFeaturesMenu : UiMenu
{
	public string _TemplateName = "FeatureTemplate";
    public Texture2D _NewFeatuerTexture;
    GameObject mUiGenericDB = null;
    public Texture2D _VideoBkg = null;

	public Color _MaskColor = new Color(0.5f, 0.5f, 0.5f, 0.5f);

    public UiDashboardFeaturesMenu()
    {
    }

	// start a dialog system message for error or info
	private void ShowDialog(AnnouncementUserData announcement)
	{
		mUiGenericDB = (GameObject)Instantiate(RsResourceManager.LoadAssetFromResources("PfUiGenericDBLgSocial"));
		UiGenericDB db = mUiGenericDB.GetComponent<UiGenericDB>();
		db._MessageObject = gameObject;
		db._CloseMessage = "OnDBClose";

		db.SetButtonVisibility(false, false, false, true);		// hide all buttons except the close button
		UiInterface.SetExclusive(db, _MaskColor);

		// Video dialogs show no text; the player is signalled through _MovieMessage.
		if (announcement.mAnnouncement.Type == AnnouncementType.Video)
		{
			// a video
			db._MovieMessage = "OnDBMovieMessgae";
			db.SetText(string.Empty, false);

			// use background to fill space
			UiItem radialBkg = db.FindItem("BkgDBGeneric");
			radialBkg.SetTexture(_VideoBkg);

			// because sound is weird in unity ( only sounds ok with the listener is near the a/v source)
			mUiGenericDB.AddComponent(typeof(AudioSource));
			mUiGenericDB.GetComponent<AudioSource>().rolloffMode = AudioRolloffMode.Logarithmic;
			// A large minDistance keeps the video sound loud wherever the listener stands.
			mUiGenericDB.GetComponent<AudioSource>().minDistance = 490;

			// spinning wait kennel
			UiItem load = UiCursorManager.pCursorManager.DuplicateItem("Loading");
			load.SetCenterReg(true);
			// Spinner shown until the video appears.
			load.SetPosition(400, 300);
			load.SetInteractive(false);
			db.AddItem(load);
		}
		else
		{
			// System message
			db.SetText(announcement.mMessage, false);
			UiText dialText = (UiText)db.FindItem("TxtDialog");
			dialText.SetVisibility(true);
		}
	}

	public void OnDBClose()
	{
		// Enable is called here, even though the dialog opening never disabled this menu.
		Destroy(mUiGenericDB);
		UiInterface.SetExclusive(null, null);
		Enable();
        //stop audio from playing in pup-up windows
        SnChannel.StopPool("VO_Pool");
	}

    public override void ProcessClicked(UiItem item)
    {
        base.ProcessClicked(item);

		AnnouncementUserData data = (AnnouncementUserData)item.GetUserData();
		if (data != null)
		{
			ShowDialog(data);
		}
    }


	/// <summary>
	/// Adds the message helper.
	/// </summary>
	/// <returns>The message helper.</returns>
	/// <param name="an">base file</param>
	/// <param name="textTag">tag for information to be read.</param>
	/// <param name="temp">template to use</param>
	private UiItem AddMessageHelper(Announcement an, string textTag, UiItem temp )
	{
		// The announcement text is split into tagged parts; textTag picks which part becomes the
		// dialog message.
		TaggedAnnouncementHelper tah = new TaggedAnnouncementHelper(an.AnnouncementText);
		
		string message = "Missing Text";
		// Non-message types without the tag still get a row, with "Missing Text" as their message.
		if ( tah.Announcement.ContainsKey(textTag))
		{
			message = tah.Announcement[textTag];
		}
		else if (an.Type == AnnouncementType.Message)
		{
			// its most liekly a feature or video that has no text.
			UtDebug.LogWarning("Missing text [" + textTag + "] in announsment : " + an.AnnouncementText);
			return null;
		}
		
		UiItem item = DuplicateItem(temp);
		item.SetText(an.Description);
		item.SetVisibility(true);
		item.SetUserData(new AnnouncementUserData { mAnnouncement = an, mMessage = message});

		UiItem logo = item.FindChildItem("FeatureIcon");
		logo.SetTexture(_NewFeatuerTexture);

		AddItem(item);
		return item;
	}

	public void PopulateMenu(AnnouncementList aList)
	{
		// aList must be non-null here; the later null check comes too late to help.
		if (aList.Announcements == null)
		{
			return;
		}
		ClearItems();
		UiItem temp = mParentInterface.FindItem(_TemplateName);
		
		// put these on the page in reverse order
		if (aList != null && aList.Announcements != null)
        {
            // Walks backwards so the last announcement is shown first.
            for (int x = (aList.Announcements.Length - 1); x >= 0; x--)
            {
				if (aList.Announcements[x].Type == AnnouncementType.Message)
				{
					AddMessageHelper(aList.Announcements[x], "Message", temp);
				}
            }
        }
	}
}
