/*
 * Persistent singleton that turns the ad settings from AdData into a normalized weighted table
 * once the data is ready. Each ShowAd call then rolls the event's percentage chance, enforces the
 * minimum delay between ads and picks an ad type by cumulative weight. It also tracks whether an
 * ad is on screen, passing every change to PauseGameSounds, and can run a timer that tears down
 * the loading gear as a failure after mSecToWait seconds. ShowAd returns at once until
 * pIsDataLoaded is true.
 */
using UnityEngine;
using System.Collections;

public class AdManager : MonoBehaviour {
	
	public const string _FlurryApiKeyiOS     = "FLURRY_IOS_API_KEY";
	public const string _FlurryApiKeyAndroid = "FLURRY_ANDROID_API_KEY";
	
	/// <summary>
	/// Each entry is the matching adsWeight percentage rescaled so that all entries sum to 100; it
	/// stays null if the settings were missing when the data became ready.
	/// </summary>
	float[] 	mAdsDistribution;
	bool 		mIsDataLoaded				=false;

	GameObject mLoadingGear;

	//Loading gear deletion when failed
	float mSecToWait = 5;

	float mSecElasped = 0;
	
	bool mEnableLoadingGearTimer = false;
		
	//Delay between Ads Show
	float		mLastAddShown			= 0;
	
	bool 		mIsAdShown 				= false;
	public bool pIsDataLoaded
	{
		get { return mIsDataLoaded; }
	}
	
	/// <summary>
	/// Every write, even one that repeats the current value, is forwarded to PauseGameSounds.
	/// </summary>
	public bool _IsAdShown
	{
		get { return mIsAdShown; }
		set 
		{ 
			mIsAdShown = value;
			PauseGameSounds( mIsAdShown );
		}
	}	
	
	static AdManager mInstance;
	public static AdManager pInstance
	{
		get { return mInstance; }
	}
	
	/// <summary>
	/// Each new instance overwrites the static reference, and DontDestroyOnLoad keeps this object
	/// across scene loads; AdData.Init runs here, before Update starts polling AdData.pIsReady.
	/// </summary>
	void Awake ()
	{
		AdData.Init ();
		mInstance = this;
		DontDestroyOnLoad (gameObject);
	}
	
	void Start()
	{
		Orientation.AddListener(this);
	}

	public void PauseGameSounds( bool paused ) {
	}

	public void ShowLocalNotification()
	{
	}
	
	
	#region AdColony	
	/// <summary>
	/// Does nothing when no loading gear exists. On FAIL it also tells the title UI, but only if
	/// that UI had started a more-games request.
	/// </summary>
	public void DestroyLoadingGear( AdLoadStatus status )
	{
		if( mLoadingGear != null )
		{
			mLoadingGear.GetComponent<UiLoadingGear>().ClearLoadingScreen();
			Destroy(mLoadingGear); 
			
			UtDebug.Log("Loading Gear Destroyed Succeeded");
			mLoadingGear = null;
			mSecElasped = 0;
			
			if( status == AdLoadStatus.FAIL )
			{
				if( ObjRefManager.pInstance!=null && ObjRefManager.pInstance._UiTitle !=null )
				{
					if( ObjRefManager.pInstance._UiTitle.pIsMoreGamesCalled )
						ObjRefManager.pInstance._UiTitle.FailedToLoadPHMoreGames();
				}
			}
		}			
	}
	#endregion
	
	void Update()
	{
		// Calculate normalized probablity
		if( !mIsDataLoaded && AdData.pIsReady )
		{
			// Set before the null check, so the table is built at most once, even when the
			// settings are missing.
			mIsDataLoaded = true;
			if( AdData.pAdSettings != null )
			{
				AdsWeight[] tempWt = AdData.pAdSettings.adsWeight;
					
				mAdsDistribution	= new float[tempWt.Length];
				float total 		= 0;
				
				for( int i= 0; i<tempWt.Length; ++i)
				{
					total			+= tempWt[i]._Percentage;	
				}
					
				// A zero total leaves every entry at 0, so the cumulative test in ShowAd never
				// passes and the type stays NONE. Example: weights 2, 3 and 5 give a total of 10
				// and entries of 20, 30 and 50.
				if ( total != 0 )
				{
					for( int i= 0; i<tempWt.Length; ++i) 
					{
						mAdsDistribution[i]	= (tempWt[i]._Percentage * 100)/total;	
					}
				}
			}
		}
		
		#region Loading Gear Deletion
		if( mEnableLoadingGearTimer )
		{
			mSecElasped += Time.deltaTime;
			
			// With mSecToWait at 5, the gear is removed on the first frame after more than five
			// seconds have accumulated.
			if( mSecElasped > mSecToWait )
			{
				DestroyLoadingGear ( AdLoadStatus.FAIL );
				mEnableLoadingGearTimer = false;
				mSecElasped = 0;
			}
		}
		#endregion
	}

	void OnFeaturedAppLoaded( Hashtable table )
	{
		_IsAdShown = false;
	}

	public void ShowAd( AdEventType evt, AdOption opt )
	{
		if( !mIsDataLoaded || AdData.pAdSettings == null ){ return; }
				
		float timeDif = Time.time - mLastAddShown;

		AdsWeight[] tempWt = AdData.pAdSettings.adsWeight;

		// A last-shown time of zero lets the first ad through without waiting for the minimum
		// delay.
		if( timeDif >= AdData.pAdSettings.minDelayBetweenAdds || mLastAddShown == 0 )
		{
			// Unity's integer Random.Range excludes the upper bound, so this rolls 1 to 99; an
			// event percentage of 0 never passes, and 99 or more always does.
			int rand = Random.Range(1, 100);
			if( rand <= GetEventProbablity(evt) )
			{
				// Rolls 0 to 99 against running sums of the normalized table. Example: entries 20,
				// 30 and 50 give sums of 20, 50 and 100, so a roll of 35 picks the second ad type.
				int rand1 = Random.Range ( 0, 100 );
				AdType type = AdType.NONE;
	
				float cumulative = 0;
	
				for( int i= 0; i<tempWt.Length; ++i)
				{					
					cumulative	+=mAdsDistribution[i];
					
					if( rand1 < cumulative )
					{
						type = tempWt[i]._AdType;
	                    break;						
					}
				}
				
				UtDebug.Log("AdManager: " + evt + " -> " + type);
				if( type != AdType.NONE )
				{
					// Only a chosen type restarts the delay; a NONE result keeps the previous
					// time.
					mLastAddShown = Time.time;
				}
			}
		}
	}
	
	/// <summary>
	/// Returns the percentage of the first eventsData entry whose event matches, or 0 when none
	/// does; pAdSettings must be non-null.
	/// </summary>
	float GetEventProbablity( AdEventType evt )
	{
		EventsData[] evtData = AdData.pAdSettings.eventsData;
		float pr = 0;

		for( int i= 0; i<evtData.Length; ++i ) 
		{
			if( evt == evtData[i]._AdEventType )
			{
				pr = evtData[i]._Percentage;
				break;
			}
		}
		return pr;
	}
	
	
	public void LoadFlurryInterstitial(AdEventType evt, AdOption opt)
	{
	}
	
	/// <summary>
	/// Uses the same first-match lookup as GetEventProbablity and returns that entry's Flurry
	/// string, or an empty string when no event matches.
	/// </summary>
	public string getFlurrySpace( AdEventType evt )
	{

		EventsData[] evtData = AdData.pAdSettings.eventsData;
		string str = string.Empty;
		for( int i= 0; i<evtData.Length; ++i )
		{
			if( evt == evtData[i]._AdEventType )
			{
				str = evtData[i]._FlurryString;
				break;
			}
		}
		return str;
	}
			
	void OnDestroy()
	{
	}
	
	public void OnError()
	{
		_IsAdShown = false;
	}
	
	public void OnSuccess()
	{
		_IsAdShown = true;
	}
	
	public void OnClosed()
	{
		_IsAdShown = false;
	}
	private void OnTapPointsEarnedEvent( int tapPoints ){
        UtDebug.Log( "OnTapPointsEarnedEventHandler" + tapPoints);
    }
}
