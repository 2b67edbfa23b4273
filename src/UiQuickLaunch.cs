/*
 * Shows a quick-launch panel that lists games in up to four menus and starts the chosen one. The
 * static Load pauses the avatar and fetches the panel's asset bundle; OnAssetBundleReady
 * instantiates the prefab, whose Initialize registers the instance, takes exclusive input and
 * sorts the game list. The first Update then fills the all, new and featured menus, resolving the
 * new and featured ID lists against _AllGames. A click loads a prefab from a bundle, runs an app,
 * loads a scene at a start marker, or teleports within the current scene; each path destroys the
 * panel except a failed prefab load.
 */
using System.Collections.Generic;
using UnityEngine;

public class UiQuickLaunch : UiInterface
{
	public int _DurationOfDays = 10;
	public int _TopGamesCount = -1;
	/// <summary>
	/// Catalog every menu draws from; sorted by name in Initialize and searched by
	/// GetGameDataByGameID.
	/// </summary>
	public List<QuickLaunchGameData> _AllGames = new List<QuickLaunchGameData>();
	/// <summary>
	/// IDs resolved against _AllGames; unknown IDs are dropped and the rest keep this list's order.
	/// </summary>
	public List<int> _NewGamesIDs = new List<int>();
	public List<int> _FeaturedGamesIDs = new List<int>();
	
	/// <summary>
	/// Scratch list that SetGameDataItems fills and clears on each call.
	/// </summary>
	private List<QuickLaunchGameData> mGameData = new List<QuickLaunchGameData>();
	/// <summary>
	/// Set in Initialize; while it refers to a live panel, Load does nothing. Unity's null
	/// comparison treats a destroyed panel as null, so Load works again after the panel is
	/// destroyed.
	/// </summary>
	private static UiQuickLaunch mInstance = null;
	private UiQuickLaunchFeaturedGamesMenu mFeaturedGames;
	private UiQuickLaunchNewGamesMenu mNewGames;
	private UiQuickLaunchTopGamesMenu mTopGames;
	private UiQuickLaunchAllGamesMenu mAllGames;
	private UiItem mTemplateUiItem;
	private UiItem mTemplateFeaturedUiItem;
	private UiItem mBtnClose;
	private UiItem mLoading;
	private bool mIsInitialized;

	/// <summary>
	/// Split on '/', the first two parts joined give the bundle path
	/// "RS_DATA/PfUiQuickLaunch.unity3d"; the whole string names the asset loaded from it.
	/// </summary>
	private const string BUNDLE_NAME = "RS_DATA/PfUiQuickLaunch.unity3d/PfUiQuickLaunch";

	public static void Load()
	{
		if (mInstance == null)
		{	
			// Pauses the avatar and hides its UI while loading; the error branch of
			// OnAssetBundleReady undoes both.
			AvAvatar.pState = AvAvatarState.PAUSED;
			AvAvatar.SetUIActive(false);
			UiCursorManager.SetDefaultCursor( "Loading" );
			string[] splitBundle = BUNDLE_NAME.Split('/');
			RsResourceManager.Load( splitBundle[0] + "/" + splitBundle[1], OnAssetBundleReady );
		}
	}

	public static void OnAssetBundleReady(string inURL, RsResourceLoadEvent inEvent, float inProgress, System.Object inObject)
	{
		if (inEvent == RsResourceLoadEvent.COMPLETE)
		{
			UiCursorManager.SetDefaultCursor("Arrow");
			GameObject go = RsResourceManager.LoadAssetFromBundle(BUNDLE_NAME) as GameObject;
			if (go != null)
			{
				GameObject.Instantiate(go);
			}
		}
		else if (inEvent == RsResourceLoadEvent.ERROR)
		{
			// Restores the cursor and avatar state that Load changed, since no panel will appear
			// to do so.
			UtDebug.LogError("Assest bundle could not be loaded from the given url : " + inURL);
			UiCursorManager.SetDefaultCursor("Arrow");
			AvAvatar.pState = AvAvatarState.IDLE;
			AvAvatar.SetUIActive(true);
		}
	}
	
	public override void Initialize()
	{
		mInstance = this;
		
		base.Initialize();
		
		UiInterface.SetExclusive(this);
		mBtnClose = FindItem( "CloseBtn" );
		mTemplateUiItem = FindItem("TemplateItem");
		mTemplateFeaturedUiItem = FindItem("TemplateFeaturedItem");
		mLoading = FindItem("Loading");
		
		mNewGames = GetComponent<UiQuickLaunchNewGamesMenu>();
		mTopGames = GetComponent<UiQuickLaunchTopGamesMenu>();
		mAllGames = GetComponent<UiQuickLaunchAllGamesMenu>();
		mFeaturedGames = GetComponent<UiQuickLaunchFeaturedGamesMenu>(); 
		
		// Sorting here, before the first Update, makes the all-games menu alphabetical.
		_AllGames.Sort(new SortAlphabeticalOrder());
	}

	public override void Update()
	{
		base.Update();
		// Menus are filled once, on the first Update after Initialize, not in Initialize itself.
		if (mIsInitialized == false) // Initialize get more data
		{
			mIsInitialized = true;
			PopulateMenuItems(_AllGames, mAllGames, false);
			SetGameDataItems(_NewGamesIDs, mNewGames, false);
			SetGameDataItems(_FeaturedGamesIDs, mFeaturedGames, true);
			// Without a top-games menu the loading indicator is hidden right away; otherwise it
			// stays until GamePlayDataEventHandler sees COMPLETE.
			if (mTopGames != null)
			{
				GetTopGameIDs();
			}
			else if (mLoading != null)
			{
				mLoading.SetVisibility(false);
			}
		}
	}

	private void SetGameDataItems(List<int> inGameIDs, UiMenu inMenu, bool isFeatured)
	{
		// Example: IDs [7, 3, 99] with no game 99 give menu entries for 7 then 3.
		foreach (int ID in inGameIDs)
		{
			QuickLaunchGameData gameData = GetGameDataByGameID(ID);
			
			if (gameData != null)
			{
				mGameData.Add(gameData);
			}
		}
		
		PopulateMenuItems(mGameData, inMenu, isFeatured);
		mGameData.Clear();
	}

	private void PopulateMenuItems(List<QuickLaunchGameData> inGameData, UiMenu inMenu,
								   bool isFeaturedGame)
	{
		if (inMenu != null && inGameData != null)
		{
			// Clearing first keeps repeat calls from stacking duplicate items.
			inMenu.ClearItems();
			
			foreach (QuickLaunchGameData gameData in inGameData)
			{
				// Featured items use their own template and _FeaturedImage; the others use the
				// standard template and _Image.
				UiItem instance = DuplicateItem(isFeaturedGame ? mTemplateFeaturedUiItem : mTemplateUiItem);
				instance.SetName(gameData._GameName);
				if (isFeaturedGame)
				{
					instance.FindChildItem("Icon").SetTexture(gameData._FeaturedImage);
				}
				else
				{
					instance.FindChildItem("Icon").SetTexture(gameData._Image);
				}
				instance.FindChildItem("TxtName").SetText(gameData._GameName);
				instance.SetVisibility(true);
				QuickLaunchUserData userData = new QuickLaunchUserData(gameData);
				// Attaching the entry lets ProcessClicked recover which game the item stands for.
				instance.SetUserData(userData);
				inMenu.AddItem(instance);
			}
		}
	}

	public override void ProcessClicked(UiItem item)
	{
		base.ProcessClicked(item);
		
		// Close restores the avatar, destroys the panel and releases exclusive input.
		if (item == mBtnClose)
		{
			AvAvatar.pState = AvAvatarState.IDLE;
			AvAvatar.SetUIActive(true);
			Destroy(this.gameObject);
			UiInterface.SetExclusive();
		}
		
		// Only game items carry QuickLaunchUserData; any other item yields null here and launches
		// nothing.
		QuickLaunchUserData userData = item.GetUserData() as QuickLaunchUserData;
		if (userData != null)
		{
			// Launch priority: bundle prefab first, then app, then scene.
			if (!string.IsNullOrEmpty(userData._Data._AssetName))
			{
				// Input stays off until LoadObjectEvent reports completion or error.
				SetInteractive(false);
				UiCursorManager.SetDefaultCursor("Loading");
				// _AssetName needs at least three '/'-separated parts: the first two form the
				// bundle path and the third the asset name, e.g. "a/b.unity3d/C" loads C from
				// a/b.unity3d.
				string[] splitBundle =userData._Data._AssetName.Split('/');
				RsResourceManager.LoadAssetFromBundle(splitBundle[0] + "/" + splitBundle[1],
						splitBundle[2], LoadObjectEvent, typeof(GameObject));
			}
			else
			{
				AvAvatar.pState = AvAvatarState.IDLE;
				UiInterface.SetExclusive();
				Destroy(this.gameObject);
				if (!string.IsNullOrEmpty(userData._Data._AppName))
				{
					AvAvatar.SetActive(false);
					RsResourceManager.LoadApp(userData._Data._AppName);
				}
				else
				{
					// Another scene is loaded with the marker as start location; in the current
					// scene the avatar teleports to the marker object if one with that name
					// exists.
					if (RsResourceManager.pCurrentLevel != userData._Data._SceneName)
					{
						AvAvatar.SetActive(false);
						AvAvatar.pStartLocation = userData._Data._StartMarkerName;
						RsResourceManager.LoadLevel(userData._Data._SceneName);
					}
					else
					{
						AvAvatar.SetUIActive(true);
						GameObject go = GameObject.Find(userData._Data._StartMarkerName);
						if (go != null)
						{
							AvAvatar.TeleportToObject( go );
						}
					}
				}
			}
		}
	}

	public void GetTopGameIDs()
	{
	}

	public void GamePlayDataEventHandler(WsServiceType inType, WsServiceEvent inEvent,
										 float inProgress, object inObject, object inUserData)
	{
		// Only COMPLETE hides the loading indicator; other events are ignored.
		switch (inEvent)
		{
		case WsServiceEvent.COMPLETE:
			if (mLoading != null)
			{
				mLoading.SetVisibility(false);
			}

			break;
		}
	}
	
	public QuickLaunchGameData GetGameDataByGameID(int inGameID)
   	{
		QuickLaunchGameData gameData = null;
	
	   // The loop does not stop at a match, so with duplicate IDs the last matching entry wins;
	   // returns null when none match.
	   foreach (QuickLaunchGameData game in _AllGames)
		{
			if (inGameID == game._GameID)
			{
				gameData = game;
			}
		}
		
		return gameData;
	}
	
	private void LoadObjectEvent(string inURL, RsResourceLoadEvent inEvent, float inProgress, System.Object inObject)
	{
		// On success the panel is destroyed and the loaded prefab spawned in its place; on error
		// the panel stays and becomes clickable again.
		if (inEvent == RsResourceLoadEvent.COMPLETE)
		{
			AvAvatar.pState = AvAvatarState.IDLE;
			UiInterface.SetExclusive();
			Destroy(this.gameObject);
			Instantiate(inObject as GameObject);
		}
		else if (inEvent == RsResourceLoadEvent.ERROR)
		{
			UiCursorManager.SetDefaultCursor("Arrow");
			SetInteractive(true);
		}
	}

	/// <summary>
	/// string.Compare is culture-sensitive and orders a null name before any non-null one.
	/// </summary>
	internal class SortAlphabeticalOrder : IComparer<QuickLaunchGameData>
	{
		public int Compare(QuickLaunchGameData inFirst, QuickLaunchGameData inSecond)
		{
			return string.Compare(inFirst._GameName, inSecond._GameName);
		}
	}
}
