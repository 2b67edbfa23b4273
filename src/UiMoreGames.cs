/*
 * Drives a button that opens a scrolling screen of other apps, whose prefabs and icon textures
 * come from an asset bundle loaded at runtime. Update starts the bundle load once KAMoreGamesData
 * reports ready. MoreGamesAssetReady then pulls the two screen prefabs from the bundle, and
 * LoadGameIconTextures builds one MoreGameInfo per app that has a Google store path, feeds their
 * icons to the button's 2D animation and sets mBundleReady. A click that comes earlier only
 * records mWaitingForBundle and shows a loading gear, and the finished load replays that click.
 * Once ready, Update cycles the button animation through the apps, and the opened screen reports
 * back through OnMoreGamesClosed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UiMoreGames : UiInterface
{
    /// <summary>
    /// Keeps Update from issuing a second bundle request while one is pending or done;
    /// MoreGamesAssetReady clears it on ERROR.
    /// </summary>
    private bool mBundleInitialized = false;
    /// <summary>
    /// Becomes true only at the end of LoadGameIconTextures, after mMoreGamesInfo is built or
    /// mNoMoreGames is set; both the click handling and the icon cycle wait on it.
    /// </summary>
    private bool mBundleReady = false;
    /// <summary>
    /// Records a click that arrived before the bundle was ready, so LoadGameIconTextures can replay
    /// it once loading ends.
    /// </summary>
    private bool mWaitingForBundle = false;
    /// <summary>
    /// True when the data has no apps array or no app with a Google store path; the button then
    /// only logs and the icon cycle stays off.
    /// </summary>
    private bool mNoMoreGames = false;

    private UiItem mBtnMoreGames = null;
    private UiItem mBtnBkgTransition = null;
    private UiAnim2D mAnimGames = null;
    
    public bool pBundleReady { get { return mBundleReady; } }
    public bool pNoMoreGames { get { return mNoMoreGames; } }

    /// <summary>
    /// Index into mMoreGamesInfo of the app whose icon animation plays; starting at -1 makes the
    /// first advance land on 0.
    /// </summary>
    private int mCurrentApp = -1;
    /// <summary>
    /// Seconds since the last icon switch. Loading sets it equal to mAppRefreshTime, so the next
    /// Update already exceeds it and an icon shows at once.
    /// </summary>
    private float mAppRefreshedTime = 0;
    private float mAppRefreshTime = 0;

    private UiMoreGamesScreen mMoreGamesScript = null;
    /// <summary>
    /// Asset names inside the bundle. The landscape prefab is used in the editor and on screens
    /// whose rounded diagonal is 6 inches or more, and the portrait prefab otherwise.
    /// </summary>
    private string mMoreGamesScreenName = "PfUiMoreGamesScrollPage";
    private string mMoreGamesScreenNamePortrait = "PfUiMoreGamesScrollPagePortrait";
    private GameObject mMoreGamesScreenObj = null;
    private GameObject mMoreGamesScreenObjPortrait = null;

    /// <summary>
    /// Set when a portrait screen is opened; ShowMoreGamesScreen then also switches the device
    /// orientation and plays the background transition.
    /// </summary>
    private bool mIsPortrait = false;
    private MoreGameInfo[] mMoreGamesInfo = null;

    public MoreGameInfo[] pMoreGamesInfo { get { return mMoreGamesInfo; } }

    public GameObject _MessageObject;

    public override void Awake()
    {
        base.Awake();
    }

    public override void Start()
    {
        base.Start();
        ObjRefManager.pInstance._UiMoreGames = this;
        mBtnMoreGames = FindItem("BtnMoreGames");
        mBtnBkgTransition = FindItem("BkgTransition");
        mAnimGames = mBtnMoreGames.FindChildItem("AnimGames") as UiAnim2D;
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
    }

    public override void ProcessClicked(UiItem inItem)
    {
        base.ProcessClicked(inItem);
        UtDebug.Log("item name is " + inItem.GetName());
        
         if (inItem == mBtnMoreGames)
        {

            // Until the bundle is processed the screen prefabs are null, so the click is deferred
            // in the else branch instead.
            if (mBundleReady)
            {
                if (mNoMoreGames)
                {
                    UtDebug.Log("No More Games");
                   
                }
                else
                {
                    GameObject obj = null;
                    if (Application.isEditor)
                    {
                        obj = Instantiate(mMoreGamesScreenObj) as GameObject;
                    }
                    else
                    {
                        // Physical diagonal from pixel size and DPI per axis; e.g. 1200 px at 200
                        // dpi by 800 px at 200 dpi gives 6 and 4 inches, a diagonal of about 7.2,
                        // which rounds to 7 and picks landscape.
                        float dw = DisplayMetricsAndroid.WidthPixels / DisplayMetricsAndroid.XDPI;
                        float dh = DisplayMetricsAndroid.HeightPixels / DisplayMetricsAndroid.YDPI;
                        float screenInches = Mathf.Sqrt(dw * dw + dh * dh);

                        Debug.Log("screenInches = " + screenInches);

                        // Because of rounding, a 5.6-inch diagonal already counts as 6 and gets
                        // landscape, while 5.4 gets portrait.
                        if ((Mathf.RoundToInt(screenInches)) >= 6)
                            obj = Instantiate(mMoreGamesScreenObj) as GameObject;
                        else
                        {
                            mIsPortrait = true;

                          obj = Instantiate(mMoreGamesScreenObjPortrait) as GameObject;
                        }
                    }
                    

                    // The new screen reads mMoreGamesInfo through _MessageObject in its Start, so
                    // _MessageObject has to be set here, right after Instantiate and before that
                    // Start runs.
                    mMoreGamesScript = obj.GetComponent<UiMoreGamesScreen>();
                    mMoreGamesScript._MessageObject = gameObject;
                    UiInterface.SetExclusive(mMoreGamesScript, GameSettings.pInstance._MaskTexture);

                    if (_MessageObject != null)
                        _MessageObject.SendMessage("OnMoreGamesOpened", SendMessageOptions.DontRequireReceiver);

                    // Hides this button interface once the screen is shown; in portrait this
                    // happens only after a one-second wait for the rotation.
                    StartCoroutine(ShowMoreGamesScreen(true));
                }
            }
            else
            {
                UtDebug.Log("waiting for bundle to download");
                mWaitingForBundle = true;
                // The gear is removed either when LoadGameIconTextures replays the click or when
                // MoreGamesAssetReady gets ERROR.
                GameSettings.pInstance.InitializeLoadingGear();
            }
        }
    }

    /// <summary>
    /// Swaps visibility between this interface and the more-games screen. In portrait it shows a
    /// transition background and rotates the device, waits one second, and on closing hides the
    /// background again; in landscape the swap happens at once. With isShown false mMoreGamesScript
    /// is not touched, because the screen destroys its own object on close.
    /// </summary>
    IEnumerator ShowMoreGamesScreen(bool isShown)
    {
        if (mIsPortrait)
        {
            if (isShown)
            {
                mBtnBkgTransition.SetVisibility(true);
                if (Orientation.pInstance != null)
                    Orientation.pInstance.SetPortrait();
            }
            else
            {
                SetVisibility(true);
                if (Orientation.pInstance != null)
                    Orientation.pInstance.SetLandscape();
            }

            yield return new WaitForSeconds(1f);

            if (!isShown)
                mBtnBkgTransition.SetVisibility(false);
        }

        if(isShown)
            mMoreGamesScript.SetVisibility(true);
        SetVisibility(!isShown);

    }

    public override void Update()
    {
        base.Update();

         // Starts the bundle load on the first frame the data is ready, and again after a failed load.
         if( KAMoreGamesData.pIsReady && !mBundleInitialized)
        {
            mBundleInitialized = true;
            UtDebug.Log("bundle is : " + KAMoreGamesData.pMoreGamesData._MoreGamesAssetsPath);
            RsResourceManager.Load(KAMoreGamesData.pMoreGamesData._MoreGamesAssetsPath, MoreGamesAssetReady);
        }

         if (mBundleReady && !mNoMoreGames)
         {
             // The comparison is strict, so a refresh time of 0 switches the icon on every frame.
             mAppRefreshedTime += Time.deltaTime;
             if (mAppRefreshedTime > mAppRefreshTime)
             {
                 // Advances to the next app whose first icon loaded, at most one full lap; e.g.
                 // with 3 apps, mCurrentApp at 2 and no icon for app 0, the scan visits 0 and then
                 // 1, and plays app 1.
                 for (int i = 0; i < mMoreGamesInfo.Length; i++)
                 {
                     mCurrentApp++;
                     mCurrentApp = (mCurrentApp >= mMoreGamesInfo.Length) ? 0 : mCurrentApp;
                     if (mMoreGamesInfo[mCurrentApp]._IconTex[0] != null)
                         break;
                 }
                 mAppRefreshedTime = 0f;
                 // Animation indices match mMoreGamesInfo indices because UpdateAnim2dTextures
                 // built one UiAnimInfo per entry in the same order.
                 mAnimGames.Play(mCurrentApp, -1, mMoreGamesInfo[mCurrentApp]._IconRefreshSpeed);
             }
         }
    }

    /// <summary>
    /// Reached through SendMessage from the screen's close button; it restores this interface and
    /// forwards the same message name to _MessageObject.
    /// </summary>
    private void OnMoreGamesClosed()
    {
        StartCoroutine(ShowMoreGamesScreen(false));

        UtDebug.Log("More games screen closed");
        
        if (_MessageObject != null)
            _MessageObject.SendMessage("OnMoreGamesClosed", SendMessageOptions.DontRequireReceiver);
    }

    public void OnNookMoreAppsClosed()
    {
        UtDebug.Log("Nook MoreApps Closed");
        OnMoreGamesClosed();
    }

    /// <summary>
    /// Filters the data's apps to those with a non-empty _GoogleStorePath, keeping their order. The
    /// first pass sizes the array and the second fills it. Returns null rather than an empty array
    /// when no app qualifies; e.g. paths "a", "" and "b" give a two-element array holding apps 0
    /// and 2.
    /// </summary>
    private App[] GetAppList()
    {
        int count = 0;
        for (int i = 0; i < KAMoreGamesData.pMoreGamesData._Game._AppsArray.Length; i++)
        {
            if (!string.IsNullOrEmpty(KAMoreGamesData.pMoreGamesData._Game._AppsArray[i]._StoreURLS._GoogleStorePath))
                ++count;
        }
        if (count > 0)
        {
            App[] appsArray = new App[count];
            for (int i = 0, j = 0; i < KAMoreGamesData.pMoreGamesData._Game._AppsArray.Length; i++)
            {
                if (!string.IsNullOrEmpty(KAMoreGamesData.pMoreGamesData._Game._AppsArray[i]._StoreURLS._GoogleStorePath))
                {
                    appsArray[j++] = KAMoreGamesData.pMoreGamesData._Game._AppsArray[i];
                }
            }
            return appsArray;
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// Runs after each COMPLETE bundle load. It copies textures and store URLs from each filtered
    /// App into a MoreGameInfo, and an icon, banner or store icon that is absent stays null. Every
    /// path ends by marking the bundle ready, so a waiting click is answered even when no apps
    /// exist.
    /// </summary>
    private void LoadGameIconTextures()
    {
        if (KAMoreGamesData.pMoreGamesData._Game._AppsArray != null)
        {
            App[] appList = GetAppList();
            if (appList != null)
            {
                int appCount = appList.Length;
                mMoreGamesInfo = new MoreGameInfo[appCount];
                for (int i = 0; i < appCount; i++)
                {
                    App app = appList[i];
                    mMoreGamesInfo[i] = new MoreGameInfo();
                    if (app._AnimIcons != null)
                    {
                        int iconTextureCount = app._AnimIcons._IconNames.Length;
                        mMoreGamesInfo[i]._IconTex = new Texture[iconTextureCount];

                        for (int j = 0; j < iconTextureCount; j++)
                        {
                            // The as-cast leaves a null texture when the bundle has no such asset
                            // or it is not a Texture.
                            mMoreGamesInfo[i]._IconTex[j] = (RsResourceManager.LoadAssetFromBundle(KAMoreGamesData.pMoreGamesData._MoreGamesAssetsPath + "/" + app._AnimIcons._IconNames[j])) as Texture;
                        }
                    }
                    else
                    {
                        // One empty icon, which Update passes over as it does an icon that did not load.
                        mMoreGamesInfo[i]._IconTex = new Texture[1];
                    }
                    if (!string.IsNullOrEmpty(app._Banner))
                    {
                        mMoreGamesInfo[i]._BannerTex = (RsResourceManager.LoadAssetFromBundle(KAMoreGamesData.pMoreGamesData._MoreGamesAssetsPath + "/" + app._Banner)) as Texture;
                    }
                    if (!string.IsNullOrEmpty(app._StoreIcon))
                    {
                        mMoreGamesInfo[i]._StoreIconTex = (RsResourceManager.LoadAssetFromBundle(KAMoreGamesData.pMoreGamesData._MoreGamesAssetsPath + "/" + app._StoreIcon)) as Texture;
                    }

                    mMoreGamesInfo[i]._StoreUrl = new string[4];// store url is in following order: iOS + Android + Amazon + Verizon
                    mMoreGamesInfo[i]._StoreUrl[0] = app._StoreURLS._iOSStorePath;
                    mMoreGamesInfo[i]._StoreUrl[1] = app._StoreURLS._GoogleStorePath;
                    mMoreGamesInfo[i]._StoreUrl[2] = app._StoreURLS._AmazonStorePath;
                    mMoreGamesInfo[i]._StoreUrl[3] = app._StoreURLS._VerizonStorePath;

                    mMoreGamesInfo[i]._IconRefreshSpeed = appList[i]._IconRefreshSpeed;
                    mMoreGamesInfo[i]._AppName = appList[i]._AppName;
                }

                UpdateAnim2dTextures();
            }
            else
                mNoMoreGames = true;
        }
        else
            mNoMoreGames = true;

        mBundleReady = true;
        mAppRefreshTime = KAMoreGamesData.pMoreGamesData._AppRefreshTime;
        mAppRefreshedTime = mAppRefreshTime;

        if (mWaitingForBundle)
        {
            GameSettings.pInstance.DestroyLoadingGear();
            // Replays the deferred click; with mBundleReady now true, ProcessClicked either opens
            // the screen or logs that there are no games.
            ProcessClicked(mBtnMoreGames);
        }
    }

    /// <summary>
    /// Copies each app's icon textures into its own UiAnimInfo, so animation i plays the icons of
    /// app i. It then reinitializes mAnimGames at its current position and priority.
    /// </summary>
    private void UpdateAnim2dTextures()
    {
        if (mMoreGamesInfo.Length > 0)
        {
            UiAnimInfo[] anims = new UiAnimInfo[mMoreGamesInfo.Length];

            for (int i = 0; i < mMoreGamesInfo.Length; i++)
            {
                anims[i] = new UiAnimInfo();
                anims[i]._Bitmaps = new Texture[mMoreGamesInfo[i]._IconTex.Length];
                anims[i]._Length = mMoreGamesInfo[i]._IconTex.Length;
                for(int j = 0; j < mMoreGamesInfo[i]._IconTex.Length; j++)
                    anims[i]._Bitmaps[j] = mMoreGamesInfo[i]._IconTex[j];
            }
            mAnimGames.Initialize(
                anims,
                mAnimGames.GetPosition().x,
                mAnimGames.GetPosition().y,
                mAnimGames.GetPriority());
        }
    }
    
    /// <summary>
    /// This is the callback for RsResourceManager.Load. On ERROR nothing is marked ready: a click
    /// that waited is let go with its loading gear, and Update starts the load again.
    /// </summary>
    public void MoreGamesAssetReady(string inURL, RsResourceLoadEvent inEvent, float inProgress, object inFile)
    {
        // Both prefabs are fetched before LoadGameIconTextures because that method can replay a
        // waiting click, which instantiates them.
        if (inEvent == RsResourceLoadEvent.COMPLETE)
        {
            UtDebug.Log("loaded moregames asset bundle " + inURL + " Path = " + KAMoreGamesData.pMoreGamesData._MoreGamesAssetsPath + " Name = " + mMoreGamesScreenName);

            mMoreGamesScreenObj = RsResourceManager.LoadAssetFromBundle(KAMoreGamesData.pMoreGamesData._MoreGamesAssetsPath + "/" + mMoreGamesScreenName) as GameObject;
            mMoreGamesScreenObjPortrait = RsResourceManager.LoadAssetFromBundle(KAMoreGamesData.pMoreGamesData._MoreGamesAssetsPath + "/" + mMoreGamesScreenNamePortrait) as GameObject;

            LoadGameIconTextures();
        }
        else if (inEvent == RsResourceLoadEvent.ERROR)
        {
            UtDebug.LogError("Failed to load Moregames asset bundle : " + inURL);
            mBundleInitialized = false;
            if (mWaitingForBundle)
            {
                mWaitingForBundle = false;
                GameSettings.pInstance.DestroyLoadingGear();
            }
        }
    }
}


/// <summary>
/// Per-app data built by LoadGameIconTextures and read both by the button animation and by
/// UiMoreGamesScreen; _StoreUrl holds four entries in the order set there.
/// </summary>
public class MoreGameInfo
{
    public Texture[] _IconTex;
    public Texture _BannerTex;
    public Texture _StoreIconTex;
    public string[] _StoreUrl;
    public string _AppName = null;

    public float _IconRefreshSpeed = 0;

    public MoreGameInfo()
    {
    }
}
