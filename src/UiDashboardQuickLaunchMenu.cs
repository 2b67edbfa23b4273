/*
 * Builds one row per quick launch game from a template item and decides what a click on a row
 * does. A game with an asset name has a prefab loaded from a bundle while the menu is locked; the
 * prefab is instantiated on success, and the lock is lifted on error. Otherwise the dashboard
 * closes, and the click launches an app, loads another scene, or teleports the avatar within the
 * current scene.
 */
using UnityEngine;
using System.Collections.Generic;

public class UiDashboardQuickLaunchMenu : UiMenu
{
    public string _TemplateName = "QuickLaunchTemplate";
    
    public void PopulateGames(List<QuickLaunchGameData> games)
    {
		UiItem pItemTemplate = mParentInterface.FindItem(_TemplateName);

		// Removes rows from any earlier call before building new ones.
		ClearItems();	

        foreach (QuickLaunchGameData game in games)
        {
            UiItem pTemp = DuplicateItem(pItemTemplate);
            AddItem(pTemp);

			pTemp.SetVisibility(true);
            
            UiItem pIcon = pTemp.FindChildItem("GameIcon");
            pIcon.SetTexture(game._Image);

            pIcon = pTemp.FindChildItem("TxtGameName");
            pIcon.SetText(game._GameName);

            // The row keeps its game data so ProcessSelected can read it when the row is clicked.
            QuickLaunchUserData data = new QuickLaunchUserData(game);

            pTemp.SetUserData( data );
        }
    }

	// What to do when a quick launch button is pressed
	public override void ProcessSelected(UiItem item, int idx)
	{
		base.ProcessSelected(item, idx);
		
		QuickLaunchUserData data = (QuickLaunchUserData)item.GetUserData();
		if (data != null)
		{
			if ( !string.IsNullOrEmpty( data._Data._AssetName ) )
			{
				// Load any game object
				SetInteractive(false);
				// The menu is locked and made exclusive until LoadObjectEvent reports the outcome.
				SetExclusive(this, null);	
				
				UiCursorManager.SetDefaultCursor("Loading", true);
				
				// _AssetName must have at least three '/'-separated parts: bundle folder, bundle
				// file and asset name.
				string[] tokens = data._Data._AssetName.Split('/');
				RsResourceManager.LoadAssetFromBundle(tokens[0] + "/" + tokens[1],
					              tokens[2],
					              LoadObjectEvent,
					              typeof(GameObject));
			}
			else
			{
				// close dashboard
				UiDashboard.pInstance.CloseUI();
				// Priority is app name first, then a scene different from the current one, and
				// otherwise a teleport within the current scene.
				if(!string.IsNullOrEmpty( data._Data._AppName ) )
				{
					AvAvatar.SetActive(false);
					RsResourceManager.LoadApp(data._Data._AppName);
				}
				else if (RsResourceManager.pCurrentLevel != data._Data._SceneName)
				{
					// load new level
					AvAvatar.SetActive(false);
					// The start marker is set before LoadLevel so the new scene has it when it
					// loads.
					AvAvatar.pStartLocation = data._Data._StartMarkerName;
					RsResourceManager.LoadLevel(data._Data._SceneName);
				}
				else
				{
					// teleport avatar to marker
					AvAvatar.SetUIActive(true);
					// If no object has the marker's name, the avatar UI is re-enabled but the
					// avatar stays where it is.
					GameObject marker = GameObject.Find(data._Data._StartMarkerName);
					if (marker != null)
						AvAvatar.TeleportToObject(marker);
				}
			}
		}
	}

	private void LoadObjectEvent( string inURL, RsResourceLoadEvent inEvent, float inProgress, System.Object inObject )
	{
		if (inEvent == RsResourceLoadEvent.COMPLETE)
		{
			// The dashboard closes only after the prefab has loaded; on error the menu is unlocked
			// instead.
			UiDashboard.pInstance.CloseUI();
	
			// Instantiate the new prefab
			GameObject.Instantiate( (GameObject)inObject );			
		}
		else if (inEvent == RsResourceLoadEvent.ERROR)
		{
			UiCursorManager.SetDefaultCursor("Arrow", true);
			SetInteractive(true);
			// Clears the exclusive state set in ProcessSelected.
			SetExclusive(null, null);
		}
	}
}
