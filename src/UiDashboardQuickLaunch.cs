/*
 * Loads the quick launch game list from an asset bundle and passes it to the sibling
 * UiDashboardQuickLaunchMenu. Initialize finds that menu and starts the bundle load.
 * OnAssetBundleReady takes the lists from the loaded prefab's UiQuickLaunch component and marks
 * them ready. Update then hands the games to the menu once.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Loads the quick launch game list from its asset bundle and shows it in the dashboard menu.
/// </summary>
public class UiDashboardQuickLaunch : UiInterface
{
	public string _Bundle = "RS_DATA/PfUiQuickLaunch.unity3d/PfUiQuickLaunch";
	
	public List<QuickLaunchGameData> _AllGames = new List<QuickLaunchGameData>();
	
	public List<int> _NewGamesIDs = new List<int> ();
	public List<int> _FeaturedGamesIDs = new List<int> () ;
	
	private UiDashboardQuickLaunchMenu mGameMenu;
	
	private bool mGameListReady = false;
	
	private string mBundleName = null;
	
	/// <summary>
	/// Stays true until Update has passed the games to the menu, so they are passed only once.
	/// </summary>
	private bool mLoading = true;
	
	private void LoadGameList() {
	    mBundleName = _Bundle;
	    // The path is split on '/': "RS_DATA/PfUiQuickLaunch.unity3d/PfUiQuickLaunch" gives the
	    // bundle URL "RS_DATA/PfUiQuickLaunch.unity3d". The path needs at least two segments.
	    string[] tokens = mBundleName.Split('/');
	    RsResourceManager.Load(tokens[0] + "/" + tokens[1], OnAssetBundleReady);
	}
	
	public void OnAssetBundleReady( string inURL, RsResourceLoadEvent inEvent, float inProgress, System.Object inFile )
	{
		if (inEvent == RsResourceLoadEvent.COMPLETE)
		{
			UiCursorManager.SetDefaultCursor("Arrow", true);
			// The full three-part path selects the prefab inside the loaded bundle.
			GameObject go = (GameObject)RsResourceManager.LoadAssetFromBundle(mBundleName);
			if(go!=null)
			{
				UiQuickLaunch quickLaunch = go.GetComponent<UiQuickLaunch>();
				// These assignments share the component's lists; they do not copy them.
				_AllGames = quickLaunch._AllGames;
				_NewGamesIDs = quickLaunch._NewGamesIDs;
				_FeaturedGamesIDs = quickLaunch._FeaturedGamesIDs;
				mGameListReady = true;
			}
		}else if (inEvent == RsResourceLoadEvent.ERROR)
			UtDebug.LogError("Assest bundle could not be loaded from the given url : " + inURL);
	}
		
    public override void Initialize()
    {
		base.Initialize();
		
		mGameMenu = gameObject.GetComponent<UiDashboardQuickLaunchMenu>();
		LoadGameList();
    }
    
    public void OnSetVisibility(bool t)
    {
    	SetVisibility(t);
    	// mGameMenu is set in Initialize, so this must run after Initialize.
    	mGameMenu.SetVisibility(t);	
    }
    
    public override void Update()
    {
		base.Update();
		
		if(mLoading && mGameListReady)
		{
			mLoading = false;
			mGameMenu.PopulateGames(_AllGames);
		}
	}
}
