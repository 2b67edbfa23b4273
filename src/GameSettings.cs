/*
 * Acts as a persistent hub that survives scene loads and drives start-up. Awake initializes
 * product configuration, product data and the locale table and hooks the notification handlers,
 * and Start publishes the singleton. Update then polls for readiness: once the locale is ready it
 * initializes monetization and store data, and once store data and the texture swapper are ready
 * it builds the purchase catalogue and loads Title, each stage only once. The rest creates and
 * destroys shared UI objects, mutes sound pools from PlayerPrefs, answers lesson-table queries and
 * saves per-child enemy counters.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using UnityEngine.Purchasing;

public class GameSettings : MonoBehaviour
{	
	/// <summary>
	/// Assigned in Start, not Awake, so pInstance is null until this object's Start has run.
	/// </summary>
	private static GameSettings mInstance;
		
	private bool mNotificationsAvailable = false;
	
	public Texture2D _MaskTexture;
	
	GameObject mUserAchievementGameObj;	
	
	GameObject mUiUserAchievementMenuGameObj;	
	
	GameObject mLoadingGear;
	
	/// <summary>
	/// Holds only the latest dialog from ShowAchievementDB; DestroyAchievementDB destroys whatever
	/// this refers to.
	/// </summary>
	GameObject mAchievementDB = null;
	
	/// <summary>
	/// Created in Awake, filled by SlideCompletedAchiveMents and emptied by DestroyAchBoard.
	/// </summary>
	List<GameObject> mAchSlideBoard;
	
	GameObject mAchBoard;
	
	public LocaleString _NoNetworkTitleMsg = new LocaleString("Connection Error!");
	public LocaleString _NoNetworkMsg = new LocaleString("No internet connection detected.");
	public String _Currency = "$";
	
	public UtTable packetTable;
	
	[System.NonSerialized]
	public bool _WaitingForUserInfo = false;
	
	[System.NonSerialized]
	public bool _IsProuctDataCallBackCompleted = false;
	
	/// <summary>
	/// True while a board bundle request is pending, which stops LoadAchBoardFromBundle from
	/// issuing a second one; cleared on COMPLETE and by DestroyAchBoard.
	/// </summary>
	bool AchBoardBundleLoaded = false;
	
	[System.NonSerialized]
	public bool _IsTutorial = false;
	
	#region Temporary values
	// To find It's Room:)
	public int pTotalEnemiesDestroyed;
	public int pTotalEnemiesDodged;
	#endregion Temporary values
	
    public bool pNotifcationsAvailable
    {
        get { return mNotificationsAvailable; }
        set { mNotificationsAvailable = value; }
    }
	
	public GameObject pAchBoard   
	{
		get { return mAchBoard; }
	}
	
	public List<GameObject> pAchSlideBoard   
	{
		get { return mAchSlideBoard; }
	}
	
	public UiLoadingGear  pLoadingGear
	{
		get
		{
			if (mLoadingGear != null)
			{
				return mLoadingGear.GetComponent< UiLoadingGear >();
			}
			return null;
		}
	}
	
	#region IAP test
	/// <summary>
	/// One-shot gates for the two start-up stages in Update; each is cleared after its stage runs.
	/// </summary>
	bool mWaitForLocale = true;
	bool mWaitForStoreData = true;
	IAPStoreData mIAPStoreData;
	#endregion IAP test
	
	UserAchieveMents mUserAchievement;
	
	public static GameSettings pInstance
	{
		get {
			return mInstance;
		}
	}
	
	void Awake()
	{
		ProductConfig.Init();
		
		// Must do this before getting user achievements!
		ProductData.Init();
		
		LocaleTable.Init();
		
		// Real time notification
		NtNotificationManager.pNotificationReceievedHandler += NotificationReceivedHandler;
        NtNotificationManager.pNotificationErrorHandler += NotificationErrorHandler;
        NtNotificationManager.RegisterAppInstall();
		
		// Keeps this object, and with it the singleton, across level loads such as the Title load
		// from Update.
		DontDestroyOnLoad(gameObject);
		
		mAchSlideBoard = new List<GameObject>();
	}
	
	void Start()
	{
		mInstance = this;
		
		// Be sure that we have the locale first;)
		LocaleTable.Init();
	}
	
	/// <summary>
	/// Settings are stored as bool strings, and a missing key defaults to on. The parsed on-flag is
	/// negated because the mute methods take a mute flag, so a stored "False" for SFXOn mutes
	/// effects. A string that bool.Parse cannot read throws FormatException.
	/// </summary>
	public void updateSoundSettings()
	{
		MuteSFXs(!bool.Parse( PlayerPrefs.GetString("SFXOn", bool.TrueString )));
		MuteSounds(!bool.Parse( PlayerPrefs.GetString("MusicOn", bool.TrueString )));

	}
	
	
	/// <summary>
	/// Effects span four pools, while music has its own pool in MuteSounds.
	/// </summary>
	public void MuteSFXs(bool mute)
	{
            SnChannel.MutePool("SFX_Pool", mute);
            SnChannel.MutePool("SFX_Time", mute);
            SnChannel.MutePool("HUD_Pool", mute);
            SnChannel.MutePool("DEFAULT_POOL", mute);
	}
	
	public void MuteSounds(bool mute)
	{
		SnChannel.MutePool("Music_Pool", mute);
	}
	
	void Update()
	{
		// Important, wait for locale to be loaded
		// Some class needs locale when initing
		if (mWaitForLocale && LocaleTable.pIsReady)
		{
			MonetizationData.Init();
			PSSlideStoreData.Init();
			
			mWaitForLocale = false;
		}
		
		// If ad system need to be inited to create a gameobject, it must be inited before this
		if (mWaitForStoreData && PSSlideStoreData.pIsReady && LoTextureSwapper.pInstance.pIsReady)
		{
			// Runs before the Title load in the same frame, and the gate is then cleared so
			// neither repeats.
			InitializeUnityIAP();
			mWaitForStoreData = false;
			RsResourceManager.LoadLevel("Title");
		}
	}
	
	void InitializeUnityIAP()
	{
		// Builds a single Gem category with one consumable item per gems entry and a "$" price
		// prefix; e.g. price 0.99 becomes "$0.99". Without gems data mIAPStoreData stays null, and
		// nothing is passed to IAPManager.
		if (PSSlideStoreData.pIsReady && PSSlideStoreData.pSlideStoreSettings.gemsDataList != null)
		{
			mIAPStoreData = new IAPStoreData();
			
			mIAPStoreData.CategoryData = new IAPItemCategory[1];
			
			mIAPStoreData.CategoryData[0] = new IAPItemCategory();
			mIAPStoreData.CategoryData[0].CategoryType = IAPCategoryType.Gem;
			mIAPStoreData.CategoryData[0].ItemDataList = new IAPItemData[PSSlideStoreData.pSlideStoreSettings.gemsDataList.Length];
			
			for(int i = 0; i < PSSlideStoreData.pSlideStoreSettings.gemsDataList.Length; i++)
			{
				mIAPStoreData.CategoryData[0].ItemDataList[i] = new IAPItemData();
				
				mIAPStoreData.CategoryData[0].ItemDataList[i].AppStoreID = PSSlideStoreData.pSlideStoreSettings.gemsDataList[i].productID;
				mIAPStoreData.CategoryData[0].ItemDataList[i].FormattedPrice = "$" + PSSlideStoreData.pSlideStoreSettings.gemsDataList[i].price;
			    mIAPStoreData.CategoryData[0].ItemDataList[i].ItemType = UnityEngine.Purchasing.ProductType.Consumable;
				mIAPStoreData.CategoryData[0].ItemDataList[i].ItemAvailable = true;
			}
			
		} 
		
		if (mIAPStoreData != null && IAPManager.pInstance != null)
		{
			IAPManager.pInstance.IAPInit(mIAPStoreData);
		}
	}
	
	/// <summary>
	/// Searches every category in order for the first item whose AppStoreID equals productID;
	/// returns null when none matches or the catalogue was never built.
	/// </summary>
	public IAPItemData GetIAPItemData(string productID)
	{
        if (mIAPStoreData != null)
		{
			foreach(IAPItemCategory itemCat in mIAPStoreData.CategoryData)
			{
			   foreach(IAPItemData itemData in itemCat.ItemDataList)
			   {
					if (productID == itemData.AppStoreID)
					{
						return itemData;
					}
				}
			}
		}
			
		return null;
	}
	
	/// <summary>
	/// Destroys each slide entry and the board, and resets the pending flag. mAchBoard is not
	/// reassigned, but Unity's overloaded == reports a destroyed object as null, so
	/// InitializeAchBoard can load again once the destroy takes effect.
	/// </summary>
	public void DestroyAchBoard()
	{
		for(int i = 0; i < mAchSlideBoard.Count; i++)
		{
			Destroy(mAchSlideBoard[i]);
		}
		mAchSlideBoard.Clear();
		
		if (mAchBoard != null)
		{
			Destroy(mAchBoard);
		}
		
		AchBoardBundleLoaded = false;
	}

	/// <summary>
	/// Loading is asynchronous: mAchBoard is set only when OnAchAssetLoadingEvent receives
	/// COMPLETE.
	/// </summary>
	public void InitializeAchBoard()
	{
		if (mAchBoard == null)
		{
			LoadAchBoardFromBundle();
		}
	}

	private void LoadAchBoardFromBundle()
	{
		if (! AchBoardBundleLoaded)
		{
		    string url = "RS_DATA/PfUIAchievementBoard.unity3d/PfUIAchievementBoard";
            // Splits into bundle path "RS_DATA/PfUIAchievementBoard.unity3d" and asset name
            // "PfUIAchievementBoard".
            string[] parts = url.Split('/');
            RsResourceManager.LoadAssetFromBundle( parts[0]+"/"+parts[1], parts[2], new RsResourceEventHandler(OnAchAssetLoadingEvent), typeof(GameObject));
			AchBoardBundleLoaded = true;
		}
	}

	private void OnAchAssetLoadingEvent(string inURL, RsResourceLoadEvent inEvent, float inProgress, System.Object inObject)
	{
		switch (inEvent)
		{
		// URL finished loading successfully
		case RsResourceLoadEvent.COMPLETE:
			mAchBoard = Instantiate((GameObject)inObject);
			AchBoardBundleLoaded = false;
			break;
		
		// some error occurred
		case RsResourceLoadEvent.ERROR:
			break;
		}
	}

    /// <summary>
    /// The notification handlers only log and raise mNotificationsAvailable, which is read and
    /// written through pNotifcationsAvailable.
    /// </summary>
    public void NotificationReceivedHandler(NtNotification notification)
    {
        UtDebug.Log("Notification received : message = " + notification.mAlertText);
        mNotificationsAvailable = true;
    }

    public void NotificationErrorHandler(System.Object error)
    {
        UtDebug.Log("Notification error = " + error);
    }

    public void RemoteGameLaunchHandler()
    {
        UtDebug.Log("Game launched by clicking notification");
        mNotificationsAvailable = true;
    }
	
	public void DestroyLoadingGear()
	{
		// The loading screen is cleared through UiLoadingGear before the object is destroyed, and
		// the reference is nulled so InitializeLoadingGear can create a fresh one.
		if (mLoadingGear!=null)
		{
			mLoadingGear.GetComponent<UiLoadingGear>().ClearLoadingScreen();
			Destroy(mLoadingGear);
			UtDebug.Log("Loading Gear Destroyed Succeeded");
		    mLoadingGear = null;
		}
		
	}
	public void InitializeLoadingGear()
	{
		// Only one loading gear exists through this method at a time.
		if (mLoadingGear == null)
		{
		    mLoadingGear = (GameObject)Instantiate(RsResourceManager.LoadAssetFromResources("PfUiLoadingGear"));
		    
			if( mLoadingGear )
				UtDebug.Log("Loading Gear Instantiation Succeeded");
		}
	}

	
	void ServiceEventHandler(WsServiceType inType, WsServiceEvent inEvent, float inProgress, System.Object inObject, object inUserData)
	{
		// ProductData sees every service event first. The completed flag is set on both COMPLETE
		// and ERROR, so it means the request finished, not that it succeeded.
		ProductData.ServiceEventHandler(inType, inEvent, inProgress, inObject, inUserData);

		switch (inType)
		{
			// the result of the web service request
			case WsServiceType.GET_PRODUCT_DATA :
				switch (inEvent)
				{
				case WsServiceEvent.COMPLETE :
					_IsProuctDataCallBackCompleted = true;   
					break;
				
				case WsServiceEvent.ERROR :
					_IsProuctDataCallBackCompleted = true;   
					break;
				}   
				break;            
		}
	}
	
	public void ProductInit()
	{
		// Asynchronous; _IsProuctDataCallBackCompleted is set later by ServiceEventHandler.
		WsWebService.GetProductData(new WsServiceEventHandler(ServiceEventHandler), null);	
	}
	
	public void InitUserBasedPersistanceData()
	{
		// Reloads product data and offline inventory, then restarts the themes menu if one exists.
		ProductInit();
		CommonInventoryDataOffline.ReInit();
		
		if (UiThemesInventoryMenu.pInstance != null)
			UiThemesInventoryMenu.pInstance.ReStart();
	}
		
	// might be called more than once;)
	public void GetUserAchieveMents()
	{
		// The achievements object is created once and kept across loads; Initialize below still
		// runs on every call.
		if ( mUserAchievementGameObj == null )
		{
			mUserAchievementGameObj  = (GameObject)Instantiate(RsResourceManager.LoadAssetFromResources("PfUserAchieveMents"));
			
			DontDestroyOnLoad( mUserAchievementGameObj );
			
			mUserAchievement = mUserAchievementGameObj.GetComponent< UserAchieveMents >();
		}
		
		// Do this for sure,in case we change user
		// Must cohese data as early as possible,but will not work when offline at the first time
		mUserAchievement.Initialize();
	}
	
	public void DestroyUserAchieveMents()
	{
		// Both references are nulled, so the next GetUserAchieveMents builds a new object.
		if (mUserAchievementGameObj)
		{
		    Destroy(mUserAchievementGameObj);
			mUserAchievementGameObj = null;
		    
			// have to set it null here;)
			mUserAchievement = null;
		}
	}
	
	
 
    public void InitializeUserAchieveMentsMenu()
	{
		if ( mUiUserAchievementMenuGameObj == null )
		{
			// Makes sure achievement data exists before the menu is created; nothing happens if
			// the menu already exists.
			GetUserAchieveMents();
			
			mUiUserAchievementMenuGameObj  = (GameObject)Instantiate(RsResourceManager.LoadAssetFromResources("PfUiUserAchieveMentsMenu"));
		}
	}
	
	public void DestroyUserAchieveMentsMenu()
	{
		if ( mUiUserAchievementMenuGameObj )
		{
			Destroy(mUiUserAchievementMenuGameObj);
			mUiUserAchievementMenuGameObj = null;
		}
	}
	
	public void SlideCompletedAchiveMents(GameObject  obj)
	{
		mAchSlideBoard.Add(obj);
	}
 	
	public UiAchieveMents pUiAchievementMenu
	{
		get
		{
			// Requires the menu object from InitializeUserAchieveMentsMenu to exist.
			UiAchieveMents comp = mUiUserAchievementMenuGameObj.GetComponent< UiAchieveMents >();
			if (comp != null)
			{
				return comp;
			}
			
			return null;
		}
	}
	
	public UserAchieveMents pUserAchievement
	{
		get
		{
			return mUserAchievement;
		}
		set
		{
			mUserAchievement = value;
		}
	}
	
	public UiIAP EnableStore(GameObject  msgObject)
	{
		// Each call instantiates a new store UI, points its _MessageObject at msgObject, and
		// returns the component to the caller.
		GameObject obj = (GameObject)Instantiate(RsResourceManager.LoadAssetFromResources("PfUiIAP") as GameObject);
		UiIAP iap = obj.GetComponent< UiIAP >();
		iap._MessageObject = msgObject;
		return iap;
	}
	
	
	public void ShowAchievementDB(string achiDesc, string achTitle, bool showTrophy, string okMsg, GameObject messageObject)
	{
		mAchievementDB = (GameObject)Instantiate(RsResourceManager.LoadAssetFromResources("PfUiAchievementDB"));
		
		UiGenericDB genericDB = mAchievementDB.GetComponent<UiGenericDB>();
		
		genericDB.FindItem("AchievementDesc").SetText(achiDesc);
		
		UiItem templateName = genericDB.FindItem("TemplateName");
		
		templateName.FindChildItem("AchievementTitle").SetText(achTitle);
		// Makes either the trophy picture or the empty picture visible, chosen by showTrophy.
		if( showTrophy) 
		{
			templateName.FindChildItem("AchieveMentPic").SetVisibility(true);
		}
		else
		{
			templateName.FindChildItem("AchieveMentPicEmpty").SetVisibility(true);
		}
	
		genericDB._MessageObject = messageObject;
		
		genericDB.SetButtonVisibility(false, false, true, false);
		
		genericDB._OKMessage = okMsg;
		
		// Makes the dialog the exclusive interface, masked with _MaskTexture; DestroyAchievementDB
		// hands exclusivity back.
		UiInterface.SetExclusive(genericDB, _MaskTexture);		
	}
	
	public void DestroyAchievementDB(UiInterface exclusiveInterface)
	{
		Destroy(mAchievementDB);
		
		// Exclusivity returns to the given interface, this time with no mask texture.
		UiInterface.SetExclusive(exclusiveInterface, null);	
	}
	
	UtTableXMLReader mLessonFile;
	
	public UtTableXMLReader pLessonFile
	{
		get { return mLessonFile; }
		set { mLessonFile = value; }
	}
	
	/// <summary>
	/// Scans each packet-table row's tfLessonTable name, then that lesson table's rows, and returns
	/// tfLessonLabel from the first row whose tfLevelID matches. An unmatched ID gives the fixed
	/// text "in a subject". Needs packetTable and pLessonFile to be set.
	/// </summary>
	public string GetSubjectName(int inLevelID)
	{
		int recCount = packetTable.GetRecordCount();
		for (int recIter = 0; recIter < recCount; ++recIter)
		{
		    string lessaonTableName = packetTable.GetValue<string>(packetTable.GetFieldIndex("tfLessonTable"), recIter);
			
		    UtTable lessonTable = GetLessonTable(lessaonTableName);
			
			int lessonRecCount = lessonTable.GetRecordCount();
			for (int lessonRecIter = 0; lessonRecIter < lessonRecCount; ++lessonRecIter)
			{
				int tempLevelID = lessonTable.GetValue<int>(lessonTable.GetFieldIndex("tfLevelID"), lessonRecIter);
				if (tempLevelID == inLevelID)
				{
					return lessonTable.GetValue<string>(lessonTable.GetFieldIndex("tfLessonLabel"), lessonRecIter);
				}
			}
		}
		return "in a subject";
	}
	
	/// <summary>
	/// Uses the same scan as GetSubjectName; a level counts as unlocked when its lesson table's
	/// name is a purchased inventory item, and an unknown level is locked.
	/// </summary>
	public bool IsLessonUnlocked(int inLevelID)
	{
		int recCount = packetTable.GetRecordCount();
		for (int recIter = 0; recIter < recCount; ++recIter)
		{
		    string lessaonTableName = packetTable.GetValue<string>(packetTable.GetFieldIndex("tfLessonTable"), recIter);
			
		    UtTable lessonTable = GetLessonTable(lessaonTableName);
			
			int lessonRecCount = lessonTable.GetRecordCount();
			for (int lessonRecIter = 0; lessonRecIter < lessonRecCount; ++lessonRecIter)
			{
				int tempLevelID = lessonTable.GetValue<int>(lessonTable.GetFieldIndex("tfLevelID"), lessonRecIter);
				if (tempLevelID == inLevelID)
				{
					return CommonInventoryDataOffline.pInstance.IsItemPurchased(lessaonTableName); 
				}
			}
		}
		return false;
	}
	
	public UtTable GetLessonTable(string inLessaonTableName)
	{
	    // Looks the table up by name through the reader's indexer.
	    return mLessonFile[inLessaonTableName];
	}
	
	#region Temporary
	public void GetDestroyedEnemiesCount()
	{
		// Keys start with the child ID, so each child keeps its own count; e.g. child ID 7 reads
		// "7DestroyEnemies", which defaults to 0.
		pTotalEnemiesDestroyed = PairDataPlayerPrefs.GetInt(LoginManager.pInstance.pChildID + "DestroyEnemies", 0);
	}
	
	public void SaveDestroyedEnemiesCount()
	{
		PairDataPlayerPrefs.SetInt(LoginManager.pInstance.pChildID + "DestroyEnemies", pTotalEnemiesDestroyed);
	}
	
	public void GetDodgedEnemiesCount()
	{
		// Uses the same per-child key scheme, with the "DodgeEnemies" suffix.
		pTotalEnemiesDodged = PairDataPlayerPrefs.GetInt(LoginManager.pInstance.pChildID + "DodgeEnemies", 0);
	}
	
	public void SaveDodgedEnemiesCount()
	{
		PairDataPlayerPrefs.SetInt(LoginManager.pInstance.pChildID + "DodgeEnemies", pTotalEnemiesDodged);
	}
	#endregion Temporary
}



#region IAP test
/// <summary>
/// Serializable pair of per-store product ID strings.
/// </summary>
[System.Serializable]
public class ProductIdentifier
{
	public string _GooglePlayId;
	public string _PlayPhoneId;
}
#endregion IAP test
