/*
 * Friends panel of the dashboard: it can load an XML phrase list for looking up text by ID, and it
 * routes its buttons to the buddy list, message board or buddy request screens. Each of those
 * routes closes the dashboard before opening the next screen. Setup happens in Initialize, and the
 * panel stays disabled until the dashboard broadcasts OnOpenUI.
 */
using System;
using UnityEngine;
using System.Xml.Serialization;
using System.IO;

public class UiDashboardMyFriends : UiInterface
{
    public TextAsset _MessageBoardPhraseList;
    public AvPhotoManager pPhotoMgr = null;
	public PhraseList mPhraseList;



	public void SetButtonActive(string bn, bool t)
	{
		UiItem item = FindItem(bn);
		item.SetInteractive(t);
	}

    public override void Initialize()
    {
        base.Initialize();
		// Stays disabled until OnOpenUI enables it.
		Disable();
        if (_MessageBoardPhraseList != null)
        {
            using (StringReader reader = new StringReader(_MessageBoardPhraseList.text))
            {
                XmlSerializer serializer = new XmlSerializer(typeof(PhraseList));
                mPhraseList = (PhraseList)serializer.Deserialize(reader);
                // The sort only changes which entry GetPhrase meets first when IDs repeat.
                Array.Sort(mPhraseList.Phrases, new PhraseListComparer());
            }
        }

		pPhotoMgr = AvPhotoManager.Init("PfMessagePhotoMgr");
    }

	public string GetPhrase(int id)
	{
		if (mPhraseList != null)
		{
			foreach (MessagePhrase mp in mPhraseList.Phrases)
			{
				if (mp.ID == id)
				{
					return mp.Text;
				}
			}
		}
		// Empty string when no phrase list was loaded or no phrase has this ID.
		return string.Empty;
	}
    
    public void OnOpenUI(string uid)
    {
		Enable();
    }

    public void OnSetVisibility(bool t)
    {
        SetVisibility(t);
    }

    public override void ProcessClicked(UiItem item)
    {
        base.ProcessClicked(item);

        if (item.GetName() == "OpenBuddies" || item.GetName() == "FriendsBtn")
        {
            UiDashboard.pInstance.CloseUI();

            // An existing buddy list object is reused instead of making a second one, and the name
            // set below is what this lookup matches.
            GameObject go = GameObject.Find("PfUiBuddyList");
            if (go == null)
            {
                go = (GameObject)Instantiate(RsResourceManager.LoadAssetFromResources("PfUiBuddyList"));
                // Parent it under the toolbar only when a toolbar exists.
                if (AvAvatar.pToolbar != null)
                {
                    go.transform.parent = AvAvatar.pToolbar.transform;
                }
                go.name = "PfUiBuddyList";
            }
        }
        else if (item.GetName() == "OpenMsgBoard" || item.GetName() == "MessagesBtn")
        // messages
        {
            UiDashboard.pInstance.CloseUI();
            UiMessageBoard.ShowBoard();
        }
        else if (item.GetName() == "RequestsBtn")
        {
            UiDashboard.pInstance.CloseUI();
            GameObject go = (GameObject)Instantiate(RsResourceManager.LoadAssetFromResources("PfUiBuddyMessage"));
            go.name = "PfUiBuddyMessage";
        }

    }
}
