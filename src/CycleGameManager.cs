using System;
using System.Collections;
using System.IO;
using System.Xml.Serialization;
using UnityEngine;
using System.Collections.Generic;
// Runs the Cycle game.
public class CycleGameManager : GmGameManager, ITouchCallback
{
    public string _ExitMarker;

    public int _InitBlasts;

    [NonSerialized]
    public static int STORE_ID = 78;

    public int _MaxBlasts = 3;

    public CycleController _CycleController;

    public float _CycleDeathSpinTime;

    public float _CycleDeathSpinSpeed;

    public float _CycleDeathRespawnTime;

    public GameObject _CycleDeath;

    public GameObject _TrackStart;

    public float _TrackStartOffset;

    public string _TrackTransitionURL;

    public float _TrackTransitionOffset;

    public bool _IsTransitionTrackLoaded;

    public bool StoreDataloaded;

    public CycleThemeData[] _TrackPieceData;

    public AppStoreItem[] _Lessons;

    public AppStoreItem _UnlockAllThemes;

    public float _TrackPieceOffset;

    public GameObject _CycleInventoryObj;
    public CycleContentSettings _ContentSettings;
    public CycleContentRewardSettings[] _ContentRewardSettings;

    public float _FirstObstacleDistance = 100f;

    public float _CorrectAnswerDispTime = 3f;

    public int _NumOfAnsReqForMonster = 5;

    public int _NumOfLevelsToChangeDifficulty = 3;

    public float _AfterBigBossDeathDelayTime = 3f;
    public CycleTutorialStage[] _TutorialStages;
    public TextAsset _TutorialTextAsset;
    public UiLessonMB _LessonMenu;
    public UiEndMonsterDB _UiEndMonsterDB;
    public GameObject _BigBossEndDBPrefab;
    public UiBigBossEndDB _UiBigBossEndDB;
    public UiUnlocked _UiUnlocked;
    public UiEndGameDB _UiEndGameDB;
    public UiTitle _UiTitle;
    public UiTutorialDB _UiTutorialDB;
    public UiHighScoresOffline _UiHighScoresOffline;
    public LocaleString _SyncErrMsg;

    public LocaleString _RegBonusMsgCreditStart;

    public LocaleString _RegBonusMsgCreditEnd;

    public LocaleString _RegBonusMsgShotStart;

    public LocaleString _RegBonusMsgShotEnd;

    public LocaleString _RegMsgBonusGeneric;

    public LocaleString _TxtCredits;
    public string _InventoryURL = "RS_DATA/PfUiCycleInventory.unity3d/PfUiCycleInventory";

    public AudioClip _MenuMusic;
    public AudioClip _GameMusic;
    public AudioClip _DeathSound;
    public AudioClip _GameOverSound;
    public AudioClip _CycleGoSound;
    public AudioClip _BossDefeatSound;

    public int _ChartBoostShowCount = 5;

    public bool _IsChartBoostShown;

    public bool _UseMonsterSettingsXML;
    public string _MonsterSettingsXML;

    public string _LessonDataSettingsXML;

    public bool _CacheMonsterInstances = true;

    public Texture2D _MaskTexture;
    public bool _IsStoreVisible = false;

    public bool _CheckSkipButtonState = false;
    // Singleton.
    static CycleGameManager mInstance;

    CycleIntro mCycleIntro;

    CycleGameState mState;

    CycleGameState mPrevState;

    CycleGamePlayMode mPlayMode;

    CycleDifficultySettings mCurrentSettings;

    float mGameStateTimer;

    [NonSerialized]
    public List<CycleTrack> _TrackList = new List<CycleTrack>();

    [NonSerialized]
    public CycleTrack _PreviousTrack;

    [NonSerialized]
    public float _TotalDistance;

    [NonSerialized]
    public List<CycleBaseObstacle> _ObstacleList = new List<CycleBaseObstacle>();

    float mLastObstacleDistance;

    float mTotalPlayingTime;

    int mObstacleSets;

    List<CycleThemeData> mLockedTrackList = new List<CycleThemeData>();

    List<CycleThemeData> mUnlockedTrackList = new List<CycleThemeData>();

    List<float> mNextObstacleDistance = new List<float>();

    CycleMonster mMonster;

    float mTweenTime;

    bool mForcedBoss;

    UiLessonMB mLessonMenuUI;

    int mCurrentQuestionNum;

    CmInterface mCM;

    CmMCContent mContent;

    AssetBundle mAssets;

    int mNumCorrectRound;

    float mNumCorrect;

    float mNumAttempts;

    int mNumMonsters;

    int mNumMonstersPerLevel;

    int mMinNumQuestionsPerRound = 10;

    float mCorrectAnswerDisplayTimer;

    bool mIsAnswerInputEnabled = true;

    int mNumAnsweredCorrect;

    int mNumCorrectAnsForEntireBigBoss;

    [NonSerialized]
    public bool _TutorialMode;

    bool mTutorialFirstTime;

    int mTutorialStage;

    float mTutorialDistance;

    int mTutorialObstacle;

    bool mRapidFireInfoTriggered;

    bool mRapidFireInfoActive;

    public float _RapidFireInfoDuration = 15f;

    bool mIsContentDisplayed;

    int mRandIndex;

    bool mLevelUp;

    int mNumLevelsCompleted;

    bool isAllTracksByedOut = false;

    int mChartBoostDisplayCount;

    UiCycleHUD mCycleHUD;

    UiCycleInventory mCycleInv;

    UiCycleInventoryMenu mCycleInvMenu;

    string mCurrentCycleID = string.Empty;

    string mCurrentAvatarID = string.Empty;

    CycleLessonData mCurrCycleLessonData;

    CycleLessonData[] mCycleLessonData;

    CycleMonsterSettings mCurrMonsterSettings;

    CycleMonsterSettings[] mMonsterSettings;

    // Track data pointers.
    CycleThemeData mCurrTrackData;

    CycleThemeData mPrevTrackData;

    bool mCanStartCountDown;

    bool mCanStartTutorial;

    bool mWaitForMath;

    float mBigBossAfterDeathDelayTimer = -1f;

    bool mTimeUpTotalHealthLoss;

    bool mLoadBigBossCheatActive;

    public int[] _DefaultAwardedItems;
    bool mIsDefaultItemsAwarded;

    GameObject mDynamicLoadedMonster;

    GameObject mDynamicLoadedTransitionTheme;

    GameObject mCachedMonster;

    GameObject mCachedBigBoss;

    GameObject mCurrentCharacter;
    GameObject mInventoryMsgObject;

    public LocaleString _GuestPlayerName;

    GameObject mCheckValidTokenMsgObject;

    public bool pHighscoreNavigateFromRewards = false;

    public float _ChallengeFlashTimeInterval;

    public int _ChallengeFlashLoopCount;

    int mChallengePoints;
    bool mChallengeAchieved;

    bool mCycleReady = false;

    [NonSerialized]
    public bool _IsLowEndDevice;
    public UiHBSocial _UiSocial;
    public static CycleGameManager pInstance
    {
        get { return mInstance; }
    }

    public CycleGameState CurrentState
    {
        get { return mState; }
    }

    public bool pRapidFireInfoActive
    {
        get { return mRapidFireInfoActive; }
    }

    public int pNumLevelsCompleted
    {
        get { return mNumLevelsCompleted; }
    }

    public CycleLessonData pCurrCycleLessonData
    {
        get { return mCurrCycleLessonData; }
    }

    public GameObject pCheckValidTokenMsgObject
    {
        set
        {
            mCheckValidTokenMsgObject = value;
        }
        get
        {
            return mCheckValidTokenMsgObject;
        }
    }

    public UiCycleHUD pCycleHUD
    {
        get { return mCycleHUD; }
    }

    public int pChallengePts
    {
        get { return mChallengePoints; }
    }

    public bool pChallengeAchieved
    {
        get { return mChallengeAchieved; }
        set { mChallengeAchieved = value; }
    }

    public bool pCycleReady
    {
        get { return mCycleReady; }
    }

    public float pAccuracy
    {
        get
        {
            return mNumAttempts > 0 ? 100.0f * (mNumCorrect / mNumAttempts) : 0.0f;
        }
    }

    // Read and write current cycle player pref.
    public string pCurrentCycleID
    {
        get
        {
            return mCurrentCycleID;
        }
        set
        {
            mCurrentCycleID = value;
            PairDataPlayerPrefs.SetString("CYCLE", mCurrentCycleID);
        }
    }

    // Read and write current rider player pref.
    public string pCurrentAvatarID
    {
        get
        {
            return mCurrentAvatarID;
        }
        set
        {
            mCurrentAvatarID = value;
            PairDataPlayerPrefs.SetString("AVATAR", mCurrentAvatarID);
        }
    }

    public int GetPlayerLives
    {
        get { return _Lives; }
    }

    void Awake()
    {
        mInstance = this;
    }

    IEnumerator Start()
    {
        mCycleIntro = GetComponent<CycleIntro>();

        mCycleHUD = _HUDObject.GetComponent<UiCycleHUD>();
        GameObject bigBossObj = (GameObject)Instantiate(_BigBossEndDBPrefab);
        _UiBigBossEndDB = bigBossObj.GetComponent<UiBigBossEndDB>();
        _UiBigBossEndDB._CycleGameMgr = this;

        ItemsInStoreData.Load(STORE_ID, null);

        GameSettings.pInstance.updateSoundSettings();

        // Get Function callbacks for Touch Events from Touch Manager
        TouchManager.AddListener(this, CTouchPadBase.TouchPadDataType.Layer2);

        // Wait for servers.
        while(!PSSlideStoreData.pIsReady)
        {
            yield return null;
        }
        yield return null;

        ResetGame();

        if (UserInfo.pInstance != null && UserInfo.pInstance.UserID != null)
        {
            mChartBoostDisplayCount = PlayerPrefs.GetInt(UserInfo.pInstance.UserID + "CHART_BOOST_COUNT", 0);
            LoadChartBoostInterstitial();
            PlayerPrefs.SetInt(UserInfo.pInstance.UserID + "CHART_BOOST_COUNT", ++mChartBoostDisplayCount);
        }
        else
        {
            mChartBoostDisplayCount = PlayerPrefs.GetInt("CHART_BOOST_COUNT", 0);
            LoadChartBoostInterstitial();
            PlayerPrefs.SetInt("CHART_BOOST_COUNT", ++mChartBoostDisplayCount);
        }
        InitMonsterSettings();
        Money.InitDefault();

        Application.targetFrameRate = 60;
        UiTitle.mMsgShown = false;
        UiTitle.mMsgDelay = 0.0f;
        UiTitle.mAdShown = false;
    }


    private void InitialSetupCycle()
    {
        mCurrentCycleID = PairDataPlayerPrefs.GetString("CYCLE", string.Empty);
        mCurrentAvatarID = PairDataPlayerPrefs.GetString("AVATAR", string.Empty);

        if (mCurrentCycleID == null || mCurrentCycleID == string.Empty)
        {
            pCurrentCycleID = ((SlideStoreData)PSSlideStoreData.pSlideStoreSettings.riderDataList[0]).itemId;
        }

        if (mCurrentAvatarID == null || mCurrentAvatarID == string.Empty)
        {
            pCurrentAvatarID = ((SlideStoreData)PSSlideStoreData.pSlideStoreSettings.characterDataList[0]).itemId;
        }

        string prefabName = IAPInfo.pInstance.GetInventoryPrefabName(mCurrentAvatarID);

        RsResourceManager.LoadAssetFromBundle("RS_DATA/" + prefabName + ".unity3d", prefabName, new RsResourceEventHandler(CharObjectLoaded), typeof(GameObject));
    }

    public void CharObjectLoaded(string inURL,
            RsResourceLoadEvent inEvent, float inProgress, object inFile)
    {
        if (inEvent == RsResourceLoadEvent.COMPLETE)
        {
            mCurrentCharacter = (GameObject)Instantiate((GameObject)inFile);
            string prefabName = IAPInfo.pInstance.GetInventoryPrefabName(mCurrentCycleID);
            RsResourceManager.LoadAssetFromBundle("RS_DATA/" + prefabName + ".unity3d", prefabName, new RsResourceEventHandler(CycleObjectLoaded), typeof(GameObject));
        }
        else if (inEvent == RsResourceLoadEvent.ERROR)
        {
            Debug.Log("Char Failed to load store asset data");
        }
    }

    public void CycleObjectLoaded(string inURL,
            RsResourceLoadEvent inEvent, float inProgress, object inFile)
    {
        if (inEvent == RsResourceLoadEvent.COMPLETE)
        {
            if (_CycleController != null)
            {
                _CycleController.transform.parent = null;
                Destroy(_CycleController.gameObject);
            }

            GameObject ridergameObject = (GameObject)Instantiate((GameObject)inFile);
            _CycleController = ridergameObject.GetComponent<CycleController>();
            _CycleController.Start();
            _CycleController._AvatarHi = mCurrentCharacter;
            _CycleController._AvatarLo = mCurrentCharacter;

            ResetCycleController();
            _CycleController.UpdateWeapons();
            mCycleReady = true;
            RsResourceManager.DestroyLoadScreen();
            if (ChallengeInfo.pActiveChallenge == null)
            {
                _UiSocial.SetVisibility(true);
            }
            else
            {
                PlayGame();
            }
            ResetCycleOrientaion();
        }
        else if (inEvent == RsResourceLoadEvent.ERROR)
        {
            UtDebug.Log("Rider Failed to load store asset data");
        }
    }

    private void LoadInventoryResource()
    {
        //create string from url
        string[] urlData = _InventoryURL.Split('/');
        //load from url
        RsResourceManager.LoadAssetFromBundle(urlData[0] + "/" + urlData[1], urlData[2], new RsResourceEventHandler(InventoryLoadEventHandler), typeof(GameObject));
    }

    //when you get the asset from source, display it
    void InventoryLoadEventHandler(string inURL, RsResourceLoadEvent inEvent, float inProgress, object inObject)
    {
        if (inEvent == RsResourceLoadEvent.COMPLETE)
        {
            GameObject go = (GameObject)Instantiate((GameObject)inObject);
            mCycleInv = go.GetComponent<UiCycleInventory>();
            mCycleInvMenu = go.GetComponent<UiCycleInventoryMenu>();
            mCycleInvMenu.pCycleController = _CycleController;
            mCycleInv.SetVisibility(true);

            mCycleInv._MessageObject = mInventoryMsgObject;
        }
    }

    //initially update all the owned item
    public void UpdateDefaultAwardedItems()
    {
        //Initially the default store item that will be inserted
        //in the inventory
        for (int i = 0; i < _DefaultAwardedItems.Length; i++)
        {
            if (CommonInventoryDataOffline.pInstance.FindItem(_DefaultAwardedItems[i]) == null)
            {
                CommonInventoryDataOffline.pInstance.AddItem(_DefaultAwardedItems[i], true);
            }
        }

        for (int i = 0; i < PSSlideStoreData.pSlideStoreSettings.characterDataList.Length; i++)
        {
            if (((SlideStoreData)PSSlideStoreData.pSlideStoreSettings.characterDataList[i]).price == 0
                && !CommonInventoryDataOffline.pInstance.IsItemPurchased(((SlideStoreData)PSSlideStoreData.pSlideStoreSettings.characterDataList[i]).itemId))
            {
                CommonInventoryDataOffline.AddPurchasedItem(((SlideStoreData)PSSlideStoreData.pSlideStoreSettings.characterDataList[i]).itemId);
            }
        }

        for (int i = 0; i < PSSlideStoreData.pSlideStoreSettings.riderDataList.Length; i++)
        {
            if (((SlideStoreData)PSSlideStoreData.pSlideStoreSettings.riderDataList[i]).price == 0
                && !CommonInventoryDataOffline.pInstance.IsItemPurchased(((SlideStoreData)PSSlideStoreData.pSlideStoreSettings.riderDataList[i]).itemId))
            {
                CommonInventoryDataOffline.AddPurchasedItem(((SlideStoreData)PSSlideStoreData.pSlideStoreSettings.riderDataList[i]).itemId);
            }
        }

        for (int i = 0; i < PSSlideStoreData.pSlideStoreSettings.themeDataList.Length; i++)
        {
            if (((SlideStoreData)PSSlideStoreData.pSlideStoreSettings.themeDataList[i]).price == 0
                && !CommonInventoryDataOffline.pInstance.IsItemPurchased(((SlideStoreData)PSSlideStoreData.pSlideStoreSettings.themeDataList[i]).itemId))
            {
                CommonInventoryDataOffline.AddPurchasedItem(((SlideStoreData)PSSlideStoreData.pSlideStoreSettings.themeDataList[i]).itemId);
            }
        }

        for (int i = 0; i < PSSlideStoreData.pSlideStoreSettings.contentDataList.Length; i++)
        {
            if (((SlideStoreData)PSSlideStoreData.pSlideStoreSettings.contentDataList[i]).price == 0
                && !CommonInventoryDataOffline.pInstance.IsItemPurchased(((SlideStoreData)PSSlideStoreData.pSlideStoreSettings.contentDataList[i]).itemId))
            {
                CommonInventoryDataOffline.AddPurchasedItem(((SlideStoreData)PSSlideStoreData.pSlideStoreSettings.contentDataList[i]).itemId);
            }
        }
    }

    public void LoadChartBoostInterstitial()
    {
    }

    void WaitForChartBoostPopUp()
    {
        if (_UiTitle != null)
        {
            _UiTitle.SetInteractive(false);
        }
    }

    public override void ResetGame()
    {
        base.ResetGame();

        SnChannel.StopPool("HUD_Pool");
        SnChannel.StopPool("SFX_Time");
        _HUDObject.SendMessage("Slide", false);

        // allow the screen to sleep again
        ScreenManager.pInstance.pNeverSleep = false;

        mForcedBoss = false;
        UnLoadMonsterBundles(CycleMonsterType.MINI_BOSS);
        UnLoadMonsterBundles(CycleMonsterType.BIG_BOSS);

        UiCursorManager.SetAutoHide(false);

        _TutorialMode = false;
        SetState(CycleGameState.NORMAL);
        mCurrentSettings = null;
        InitLockedUnlockedTracks();
        mCycleIntro.Reset();
        DestroyAllTracks();
        _TotalDistance = 0.0f;
        mTotalPlayingTime = 0.0f;
        mObstacleSets = 0;
        mRandIndex = 0;
        mLevelUp = false;
        mNumLevelsCompleted = 0;
        DestroyAllObstacles();
        mLastObstacleDistance = _FirstObstacleDistance;
        mNextObstacleDistance.Clear();
        mIsAnswerInputEnabled = true;
        mCorrectAnswerDisplayTimer = 0.0f;
        if (mMonster)
        {
            Destroy(mMonster.gameObject);
            mMonster = null;
        }
        Destroy(mDynamicLoadedMonster);
        mDynamicLoadedMonster = null;
        mNumMonsters = 0;
        mNumMonstersPerLevel = 0;
        _UiEndMonsterDB.SetVisibility(false);
        _UiBigBossEndDB.SetVisibility(false);
        _UiUnlocked.SetVisibility(false);

        Transform cachedTrackTransform = (Instantiate(_TrackStart) as GameObject).transform;
        CycleTrack track = cachedTrackTransform.GetComponent<CycleTrack>();
        _TrackList.Add(track);
        track.Start();

        if (_CycleController != null)
        {
            _CycleController._AllowInput = false;
            _CycleController._AllowFiring = true;
            _CycleController.SetSpeed(0.0f);
            _CycleController.SetSpline(track.mSpline);
            _CycleController.SetPosOnSpline(0.0f);
            _CycleController.Setup();
            _CycleController._NumBlasts = _InitBlasts;
        }

        if (_MenuMusic != null)
        {
            SnChannel.Play(_MenuMusic, "Music_Pool", true);
        }

        _HUDObject.SendMessage("SetBlasts", _InitBlasts);

        mNumAttempts = 0.0f;
        mNumCorrect = 0.0f;
        mWaitForMath = false;
        mBigBossAfterDeathDelayTimer = -1.0f;
        mTimeUpTotalHealthLoss = false;
        mLoadBigBossCheatActive = false;

        _IsTransitionTrackLoaded = false;

        mCycleHUD._InGameState = false;

        if (mCurrTrackData != null)
        {
            mCurrTrackData.UnLoad();
            mCurrTrackData = null;
        }

        Resources.UnloadUnusedAssets();
    }

    // Get the lock and unlock track lists from commoninventory
    void InitLockedUnlockedTracks()
    {
        mUnlockedTrackList.Clear();
        mLockedTrackList.Clear();
        if (SubscriptionInfo.pIsMember)
        {
            for (int i=0; i<_TrackPieceData.Length; i++)
            {
                if (CommonInventoryDataOffline.pInstance.FindItem(_TrackPieceData[i]._InventoryID) != null)
                {
                    mUnlockedTrackList.Add(_TrackPieceData[i]);
                }
                else
                {
                    mLockedTrackList.Add(_TrackPieceData[i]);
                }
            }
        }
        else
        {
            mUnlockedTrackList.Add(_TrackPieceData[0]);
        }
        CycleShuffle(mUnlockedTrackList);
        CycleShuffle(mLockedTrackList);
    }

    public bool isAnyTracksTobuy()
    {
        for (int i=0; i<_TrackPieceData.Length; i++)
        {
            if (!CommonInventoryDataOffline.pInstance.IsItemPurchased("" + _TrackPieceData[i]._InventoryID))
            {
                return true;
            }
        }
        return false;
    }
    public CycleThemeData GetThemeData(int index)
    {
        if (_TrackPieceData.Length > index)
        {
            return _TrackPieceData[index];
        }
        return null;
    }
    public void CycleShuffle<TYPE>(List<TYPE> inList)
    {
        for (int i=0; i < inList.Count; i++)
        {
            int idx1 = UnityEngine.Random.Range(0, inList.Count);
            int idx2 = UnityEngine.Random.Range(0, inList.Count);

            if (idx1 != idx2)
            {
                TYPE temp = inList[idx1];
                inList[idx1] = inList[idx2];
                inList[idx2] = temp;
            }
        }
    }

    public override void OnLevelReady()
    {
        if (_MenuMusic != null)
        {
            SnChannel.Play(_MenuMusic, "Music_Pool", true);
        }

        InitMonsterSettings();
        _UiSocial.SetVisibility(true);

    }

    public void PlayGame()
    {
        if (ProductData.TutorialComplete("BlasterCycle") && !GameSettings.pInstance._IsTutorial)
        {
            if (ChallengeInfo.pActiveChallenge != null)
            {
                InitiateChallenge();
            }
            else
            {
                _LessonMenu.Show();
            }
        }
        else
        {
            GameSettings.pInstance._IsTutorial = false;
            StartTutorial(_LessonMenu, true);
        }
    }

    public void InitiateChallenge()
    {
        _LessonMenu.PrepareLessonData(ChallengeInfo.pActiveChallenge.ChallengeGameInfo.GameLevelID, ChallengeInfo.pActiveChallenge.ChallengeGameInfo.GameDifficultyID.Value - 1, false, false);
        SetUpContent();
        LoadTrack(mUnlockedTrackList[mUnlockedTrackList.Count - 1], SetUpFirstTrack);

        mCanStartCountDown = true;

        mChallengePoints = ChallengeInfo.pActiveChallenge.Points;
        if (!mChallengeAchieved && mChallengePoints > 0)
        {
            mCycleHUD.UpdateChallengePoints(mChallengePoints);
        }

    }

    public void StartTutorial(UiLessonMB lessonMenu, bool firstTime)
    {
        mLessonMenuUI = lessonMenu;
        mTutorialFirstTime = firstTime;

        _TutorialMode = true;
        mTutorialStage = 0;
        mTutorialDistance = 0.0f;
        mCurrentSettings = _TutorialStages[0]._Settings;
        _HUDObject.SendMessage("UpdateHealth", -20);

        mLessonMenuUI.FindItem("BackBtn").SetVisibility(true);

        _UiTutorialDB.Show(	StringTable.GetStringData(_TutorialStages[0]._DescriptionID, _TutorialStages[0]._Description),
                            _TutorialStages[0]._UiItem,
                            _TutorialStages[0]._FlashItems);

    }

    public void StartTutorialStage()
    {
        _UiTutorialDB.Show(false);
        if (mCycleHUD != null)
        {
            if (mTutorialStage > 0 && mTutorialStage < _TutorialStages.Length - 1)
            {
                _CheckSkipButtonState = true;
                mCycleHUD.ShowTutorialSkip(true);
            }
        }

        if (mCurrTrackData == null)
        {
            foreach (CycleThemeData themeData in _TrackPieceData)
            {
                if (themeData._Theme == CycleThemes.GALAXY)
                {
                    mCanStartTutorial = true;
                    LoadTrack(themeData, null);
                }
            }
        }
        else if (mCurrTrackData.pIsReady == false)
        {
            mCanStartTutorial = true;
        }
        else
        {
            mCurrentSettings = _TutorialStages[mTutorialStage]._Settings;
            mTutorialDistance = 0.0f;
            mTutorialObstacle = 0;
            mNextObstacleDistance.Clear();
            mLastObstacleDistance = 50.0f;
            LoadObstacles(false);
            mLastObstacleDistance += 50.0f;
            LoadObstacles(false);

            if (mTutorialStage == 0)
            {
                mLessonMenuUI.FindItem("BackBtn").SetVisibility(false);
                mCanStartCountDown = true;
            }
            else if (mTutorialStage == _TutorialStages.Length - 1)
            {
                FinishTutotial();
            }
        }
    }

    public void FinishTutotial()
    {
        ProductData.AddTutorial("BlasterCycle");

        ResetGame();
        _HUDObject.SendMessage("Restart");

        if (mTutorialFirstTime)
        {
            PlayGame();
        }
        else
        {
            OnLevelReady();
        }
    }

    public void ResetCycleController()
    {
        CycleTrack track = _TrackList[0];

        _CycleController.SetSpline(track.mSpline);
        _CycleController._AllowInput = false;
        _CycleController._AllowFiring = true;
        _CycleController.SetSpeed(0.0f);
        _CycleController.SetPosOnSpline(0.0f);
        _CycleController.Setup();
        _CycleController._NumBlasts = _InitBlasts;
        _CycleController.AttachAvatar();
    }

    public void OnLessonMenuClose(UiLessonMB menu)
    {
        _UiTutorialDB.ControlVisibility(false);
        menu.SetVisibility(false);
        _UiSocial.SetVisibility(true);
    }

    public void OnLessonMenuDone(UiLessonMB menu)
    {
        mLessonMenuUI = menu;
        if (mLessonMenuUI != null)
        {
            mLessonMenuUI._WaitUI.SetVisibility(false);
        }
        Input.ResetInputAxes();
        SetUpContent();

        if (mUnlockedTrackList.Count == 0)
        {
            UtDebug.LogError("mUnlockedTrackList.Count == 0");
        }

        RandomizeThemes(false);
        LoadTrack(mUnlockedTrackList[mUnlockedTrackList.Count - 1], SetUpFirstTrack);
        mCanStartCountDown = true;

        _HUDObject.SendMessage("StartLoading");
    }

    public void AssetBundleReady(string inURL, RsResourceLoadEvent inEvent, float inProgress, object inFile)
    {
        if (inEvent == RsResourceLoadEvent.COMPLETE)
        {
            mAssets = (AssetBundle)inFile;
            InitializeContent();
        }
        else if (inEvent == RsResourceLoadEvent.ERROR)
        {
            UtDebug.LogError("Level content assest bundle could not be loaded from the given url : " + inURL);
        }
    }

    void SetUpContent()
    {
        if (!CmLessonData.pSetByLessonMenu)
        {
            CmLessonData.pContentFile = "TbBtCaptures.xml";
            CmLessonData.pContentTableName = "tnLessonsMultiplyL1";
            CmLessonData.pAssetBundleName = "LessonsMultiply.unity3d";
            CmLessonData.pMinQuestionsPerRound = 10;
            mMinNumQuestionsPerRound = 10;
        }
        else
        {
            if (CmLessonData.pMinQuestionsPerRound == 0)
            {
                CmLessonData.pMinQuestionsPerRound = 10;
            }
        }

        if (CmLessonData.pAssetBundleName == "null")
        {
            mAssets = null;
            InitializeContent();
        }
        else
        {
            string bundleURL = "RS_CONTENT/Assets/" + CmLessonData.pAssetBundleName;
            RsResourceManager.Load(bundleURL, AssetBundleReady);
        }
    }

    protected virtual void InitializeContent()
    {
        mCM = new CmInterface();
        mCM.InitCM(this.gameObject, "InitialContentReady");
    }

    protected virtual void InitialContentReady()
    {
        mMinNumQuestionsPerRound = mCM.GetMinQuestionsPerRound();
        LoadContent();
    }

    protected virtual void LoadContent()
    {
        mContent = null;
        mCM.LoadContentFile("LoadContentFileReady");
    }

    protected virtual void LoadContentFileReady()
    {
        string[] contentRef = new string[] { "128x128" };
        string[] mask = new string[] { "Host" };
        Dictionary<string, System.Object> distractors = new Dictionary<string, System.Object>();
        distractors.Add("NumDistract", 3);
        mContent = mCM.GetContent<CmMCContent>(mMinNumQuestionsPerRound, true, "MCContentTraditional", mask, contentRef, distractors);
        mCurrentQuestionNum = 0;
        mNumCorrectRound = 0;
        mCM.BeginRound();
    }

    public void OnStartCountDown()
    {
        mCycleIntro.StartIntro();
        LoadObstacles(true);
        if (mState == CycleGameState.NORMAL)
        {
            mLastObstacleDistance += _FirstObstacleDistance;
            LoadObstacles(true);
        }

        CacheMonsterObjects();

        if (_TrackList[1] != null && _TrackList[1]._TrackMusic != null)
        {
            SnChannel.Play(_TrackList[1]._TrackMusic, "Music_Pool", true);
        }


    }

    public override void OnStartGame()
    {
        base.OnStartGame();

        // keep the screen awake
        ScreenManager.pInstance.pNeverSleep = true;

        // set _InGameState
        mCycleHUD._InGameState = true;
        UiCursorManager.SetAutoHide(true);
        UiCursorManager.SetHoverAutoHide(true);
        UiCursorManager.pCursorManager.mHideCursorTimer = 0;
        _CycleController.SetSpeed(mCurrentSettings._CycleSpeed);
        _CycleController.StartGame();
        _TotalDistance = _CycleController.CurrentPos;

        if (_CycleGoSound != null)
            SnChannel.Play(_CycleGoSound, "SFX_Pool", true);
        // hide any question being displayed
        _HUDObject.SendMessage("RemoveQuestionText", null, SendMessageOptions.DontRequireReceiver);
        _HUDObject.SendMessage("RemoveQuestionTexture", null, SendMessageOptions.DontRequireReceiver);
    }

    public void CacheMonsterObjects()
    {
        if (mCachedBigBoss != null)
        {
            Destroy(mCachedBigBoss);
        }

        if (mCachedMonster != null)
        {
            Destroy(mCachedMonster);
        }

        mCachedBigBoss = null;
        mCachedMonster = null;

        if (_CacheMonsterInstances)
        {
            CacheMonster(CycleMonsterType.BIG_BOSS);
            CacheMonster(CycleMonsterType.MINI_BOSS);
        }
    }

    public void RestartGame()
    {
        ResetAllGameData();
        mCycleIntro.Reset();
        SetUpContent();
        LoadTrack(mCurrTrackData, SetUpFirstTrack);
        mCanStartCountDown = true;
        CacheMonsterObjects();
    }

    public void ResetAllGameData()
    {
        base.ResetGame();
        UiCursorManager.SetAutoHide(false);
        mState = CycleGameState.NORMAL;
        DestroyAllTracks();
        _TotalDistance = 0.0f;
        mTotalPlayingTime = 0.0f;
        mObstacleSets = 0;
        mRandIndex = 0;
        mLevelUp = false;
        mNumLevelsCompleted = 0;
        DestroyAllObstacles();
        mLastObstacleDistance = _FirstObstacleDistance;
        mNextObstacleDistance.Clear();
        mIsAnswerInputEnabled = true;
        mCorrectAnswerDisplayTimer = 0.0f;
        if (mMonster)
        {
            Destroy(mMonster.gameObject);
            mMonster = null;
        }
        mNumMonsters = 0;
        mNumMonstersPerLevel = 0;
        _UiEndMonsterDB.SetVisibility(false);
        _UiBigBossEndDB.SetVisibility(false);

        Transform cachedTrackTransform = (Instantiate(_TrackStart) as GameObject).transform;
        CycleTrack track = cachedTrackTransform.GetComponent<CycleTrack>();
        _TrackList.Add(track);
        track.Start();

        _CycleController._AllowInput = false;
        _CycleController._AllowFiring = true;
        _CycleController.Speed = 0.0f;
        _CycleController.SetSpline(track.mSpline);
        _CycleController.SetPosOnSpline(0.0f);
        _CycleController.Setup();
        _HUDObject.SendMessage("SetBlasts", _InitBlasts);
        _CycleController._NumBlasts = _InitBlasts;

        mNumAttempts = 0.0f;
        mNumCorrect = 0.0f;

        mWaitForMath = false;
        mBigBossAfterDeathDelayTimer = -1.0f;
        mTimeUpTotalHealthLoss = false;
        mLoadBigBossCheatActive = false;
    }

    public override void OnHealthUpdate(int health)
    {
        // next monster is a miniboss must load and clear obstacles to spawn asap.
        if ((_Lives == 1) && health == 0 && mNumMonstersPerLevel == 0 && !mForcedBoss)
        {
            mForcedBoss = true;
            if (mDynamicLoadedMonster != null)
            {
                ForceLoadMonster();
            }
            DestroyAllObstacles();
        }
        else if ((health == 0) && (mState != CycleGameState.DEATH_SPIN) && !mForcedBoss)
        {
            SetState(CycleGameState.DEATH_SPIN);
            OnLose();
        }

    }

    void OnLose(bool deductLife=true)
    {
        // turn off Monster movement on death
        if (mMonster != null)
        {
            mMonster.StopFire();
        }

        _CycleController._AllowInput = false;
        mCorrectAnswerDisplayTimer = 0.0f;

        if (!IsBigBossInRapidFireMode())
        {
            _CycleController.SetSpeed(0.0f);
            if (mMonster != null)
            {
                mMonster.SetTargetSpeed(0.0f);
            }
        }

        mTweenTime = 0.0f;
        if (!_TutorialMode)
        {
            if (deductLife)
            {
                _Lives--;
            }
        }

        GameObject gameObject = PrProjectileManager.FireAProjectile(_CycleController.gameObject, Vector3.zero, _CycleDeath);
        CycleProjectile projectile = gameObject.GetComponent<CycleProjectile>();
        projectile.SetSpline(_CycleController.mSpline);
        projectile.SetPosOnSpline(_CycleController.CurrentPos);

        if (_DeathSound != null)
        {
            SnChannel.Play(_DeathSound, "SFX_Pool", true);
        }

        if (_Lives <= 0 && _GameOverSound != null)
        {
            SnChannel.Play(_GameOverSound, true);
        }

        if (mIsContentDisplayed && _Lives <= 0)
        {
            _HUDObject.SendMessage("PauseTimer", true, SendMessageOptions.DontRequireReceiver);
        }

    }

    public void OnGameOver()
    {
        _UiEndGameDB.SetVisibility(true);
    }

    public override void OnExit()
    {
        if (mCurrTrackData != null)
        {
            UtWWWAsync.KillAsyncLoads();
        }

        bool tutorialMode = _TutorialMode;
        ResetGame();

        if (tutorialMode)
        {
            SetUpFirstTrack(mCurrTrackData);
        }

        OnLevelReady();
    }

    public void EndGame()
    {
        AddOfflineHighScores();
        ShowHighscore(true);
        if (UserInfo.pInstance != null && UserInfo.pInstance.UserID != null)
            UserAchievementTask.Set(_AchievementID, 0, string.Empty);
    }

    public void ShowHighscore(bool onlineHighscores)
    {
        if (onlineHighscores)
        {
            HighScores.SetCurrentGameSettings(_GameModuleName, _GameModuleID, false/*assumes game levels start at 0*/, CmLessonData.pGamePlayLevel + 1, CmLessonData.pLessonTable.GetValue<int>(CmLessonData.pLessonTable.GetFieldIndex("tfLevelID"), CmLessonData.pContentLevel));
            HighScores.AddGameData("highscore", mCycleHUD.GetScore().ToString());
            HighScores.LaunchHighScoresMenu(eLaunchPage.TOP_10, this.gameObject);
            UiChallengeEnd challenge = HighScores.mHighScoresInterface.GetComponent<UiChallengeEnd>();
            challenge.Initialize();
            int lesson1stLevelID = CmLessonData.pLessonTable.GetValue<int>(CmLessonData.pLessonTable.GetFieldIndex("tfLevelID"), CmLessonData.pContentLevel);
            if (Application.internetReachability != NetworkReachability.NotReachable && UserInfo.pInstance != null && string.IsNullOrEmpty(UserInfo.pInstance.UserID) == false)
            {
                challenge.GetPayout(_GameModuleName, _GameModuleID, lesson1stLevelID, CmLessonData.pGamePlayLevel + 1, false, mCycleHUD.GetScore(), 0, ChallengeType.TROOPS_POINTS);
            }
        }
        else
        {
            _UiHighScoresOffline.SetVisibility(this.gameObject, true);
        }

        // show Chartboost ad directly
        AdManager.pInstance.ShowAd(AdEventType.LESSONEND, AdOption.OPTION_IMMEDIATE);
    }

    public void AddOfflineHighScores()
    {
        HighScoreList.AddScore(mCycleHUD.GetScore());
    }

    public UiIAP PopUpStore(GameObject gameObject)
    {
        if (PairDataPlayerPrefs.ShowOfflineOrConnectionErrorDB(gameObject) == true)
        {
            return null;
        }

        return GameSettings.pInstance.EnableStore(gameObject);
    }

    public void PushToStoreFromInventory()
    {
        _LessonMenu.SetVisibility(false);
        GameSettings.pInstance.EnableStore(this.gameObject);
    }

    public void OnIAPClosed()
    {
        ShowInventory(true);
    }


    public UiInterface PushToRegister(UiInterface master)
    {
        return _UiTitle.GetComponent<UiTitle>().RegisterUI(master);
    }

    public void OnHighScoresDone()
    {
        if (!pHighscoreNavigateFromRewards)
        {
            ResetGame();
            OnLevelReady();
        }
        else
        {
            pHighscoreNavigateFromRewards = false;
        }
    }
    public void ResetCycleOrientaion()
    {
        mTweenTime = 0.0f;
        _CycleController._Cycle.transform.localRotation = Quaternion.identity;
    }


    void Update()
    {
        if (!mIsDefaultItemsAwarded)
        {
            if (PSSlideStoreData.pIsReady && PairDataPlayerPrefs.pIsReady)
            {
                mIsDefaultItemsAwarded = true;
                InitialSetupCycle();
                UpdateDefaultAwardedItems();

            }
        }

        if (mCanStartCountDown && mCurrTrackData != null && mCurrTrackData.pIsReady)
        {
            if (!_UseMonsterSettingsXML || mMonsterSettings != null)
            {
                if (mCycleLessonData != null)
                {
                    UpdateCurrentLessonData();

                    mCanStartCountDown = false;
                    _HUDObject.SendMessage("StartCountDown");
                }
            }


        }

        if (mCanStartTutorial && mCurrTrackData != null && mCurrTrackData.pIsReady)
        {
            SetUpFirstTrack(mCurrTrackData);
            mCanStartTutorial = false;
            StartTutorialStage();
        }

        if (!_Paused && mCurrTrackData != null && mCurrTrackData.pIsReady)
        {
            float currentPos = _CycleController.CurrentPos;

            if (currentPos > 5.0f)
            {
                if (_PreviousTrack != null)
                {
                    Destroy(_PreviousTrack.gameObject);
                }

                if (_TrackList.Count < 2)
                {
                    LoadTrack();
                }

            }

            _TotalDistance += Time.deltaTime * _CycleController.Speed;

            if (_TutorialMode)
            {
                mTutorialDistance += Time.deltaTime * _CycleController.Speed;

                if (mTutorialDistance >= _TutorialStages[mTutorialStage]._Distance)
                {
                    // hide Skip Button if the tutorial is moved to a different stage
                    if (mCycleHUD != null)
                    {
                        _CheckSkipButtonState = false;
                        mCycleHUD.ShowTutorialSkip(false);
                    }
                    mTutorialStage++;

                    _UiTutorialDB.Show(	StringTable.GetStringData(_TutorialStages[mTutorialStage]._DescriptionID, _TutorialStages[mTutorialStage]._Description),
                                        _TutorialStages[mTutorialStage]._UiItem,
                                        _TutorialStages[mTutorialStage]._FlashItems);
                    return;
                }
            }

            mGameStateTimer -= Time.deltaTime;

            if (mCorrectAnswerDisplayTimer > 0.0f)
            {
                mCorrectAnswerDisplayTimer -= Time.deltaTime;

                if (mCorrectAnswerDisplayTimer <= 0.0f)
                {
                    if (mCycleHUD.GetTimer() > 1.0f)
                    {
                        DisplayNextQuestion();
                        mCycleHUD.UpdateCorrectAnswerDisplay(false);
                    }
                    else
                    {
                        mCycleHUD.UpdateCorrectAnswerDisplay(false);
                    }


                }
            }

            switch (mState)
            {
                case CycleGameState.NORMAL:
                    {
                        mTotalPlayingTime += Time.deltaTime;

                        if (_TotalDistance > mNextObstacleDistance[0])
                        {
                            mNextObstacleDistance.RemoveAt(0);
                            LoadObstacles(false);
                        }
                    }
                    break;
                case CycleGameState.BOSS_LOADING:
                    {
                        if (mDynamicLoadedMonster != null)
                        {
                            SetState(CycleGameState.NORMAL);
                            LoadObstacles(false);
                        }
                    }
                    break;
                case CycleGameState.CONTENT_APPROACH:
                    {
                        if (_TotalDistance >= mNextObstacleDistance[0])
                        {
                            _CycleController._AllowFiring = false;
                            _CycleController._AllowInput = false;
                            mIsAnswerInputEnabled = true;
                            SetState(CycleGameState.CONTENT_SLOWING);

                            //move distance in simulated time (b = brake time, a = rate of de):
                            //dist = speed * b - 1/2 * a * b * b
                            //dist = speed * b - 1/2 * b * b * (speed-endSpeed/b) <- since the velocity goes from cur speed to end speed in b duration
                            //dist =(endSpeed * b-speed * b)/2 
                            //dist -= gameTimeExtraDist 

                            //find gameTimeDist from realtime position
                            float easePower = ((_TotalDistance - mNextObstacleDistance[0])
                                               / (mCurrentSettings._CycleSpeed * _ContentSettings._CycleBrakeTime - .5f * _ContentSettings._CycleBrakeTime * _ContentSettings._CycleBrakeTime *
                                                  ((mCurrentSettings._CycleSpeed - _ContentSettings._CycleSpeed) / _ContentSettings._CycleBrakeTime)));

                            _CycleController.SetSpeed(Mathf.Lerp(mCurrentSettings._CycleSpeed, _ContentSettings._CycleSpeed, easePower));
                            _HUDObject.SendMessage("Slide", false);
                            _HUDObject.SendMessage("SlideContent", true);
                            mTweenTime = 0.0f;

                            mNextObstacleDistance.RemoveAt(0);

                            if (mPlayMode == CycleGamePlayMode.BIGBOSS)
                            {
                                ProcessBigBossGameModeChange();
                                mCycleHUD.ShowGameTime(true, mCycleHUD._MaxTimeDur);
                            }
                            else
                            {
                                mNumAnsweredCorrect = 0;
                                mCycleHUD.SetQuestsAnsweredData("" + mNumAnsweredCorrect + "/" + _NumOfAnsReqForMonster);
                                mCycleHUD.SetMultiplierBar(_NumOfAnsReqForMonster);
                            }
                        }
                    }
                    break;
                case CycleGameState.CONTENT_SLOWING:
                    {
                        _CycleController.SetSpeed(_CycleController.Speed -
                                                  ((mCurrentSettings._CycleSpeed - _ContentSettings._CycleSpeed) / _ContentSettings._CycleBrakeTime * Time.deltaTime));

                        mTweenTime += Time.deltaTime;
                        _CycleController._Camera.localPosition = Vector3.Lerp(_CycleController._CameraOffset, _ContentSettings._CameraOffset, mTweenTime / _ContentSettings._CycleBrakeTime);

                        if (_CycleController.Speed < _ContentSettings._CycleSpeed)
                        {
                            mIsContentDisplayed = true;
                            SetState(CycleGameState.CONTENT_NORMAL);
                            mMonster.UpdateDistanceFromPlayer(BigBossMovements.NONE);
                            mMonster.SetTargetSpeed(_ContentSettings._CycleSpeed);
                            _CycleController.SetSpeed(_ContentSettings._CycleSpeed);
                            _CycleController._Camera.localPosition = _ContentSettings._CameraOffset;

                            // Request the latest questions from the content manager, and display it
                            if (mContent != null)
                            {
                                DisplayQuestion();
                            }
                            else
                            {
                                SetState(CycleGameState.CONTENT_WAITING);
                            }
                        }
                        else
                        {
                            mMonster.SetTargetSpeed(0.0f);
                        }
                    }
                    break;
                case CycleGameState.CONTENT_WAITING:
                    {
                        if (mContent != null)
                        {
                            SetState(CycleGameState.CONTENT_NORMAL);
                            DisplayQuestion();
                        }
                    }
                    break;
                case CycleGameState.CONTENT_NORMAL:
                    {
                        #if UNITY_EDITOR || UNITY_WEBPLAYER || UNITY_STANDALONE_OSX || UNITY_STANDALONE_WIN
                        if (Input.GetMouseButtonDown(0) && mIsAnswerInputEnabled)
                        {
                            CheckForAnswer(Input.mousePosition);
                        }
                        #else
                        if (Input.GetMouseButtonDown(0) && mIsAnswerInputEnabled && Application.platform != RuntimePlatform.IPhonePlayer
                            && Application.platform != RuntimePlatform.Android)
                        {
                            CheckForAnswer(Input.mousePosition);
                        }
                        #endif
                    }
                    break;
                case CycleGameState.BOSS_FIRING:
                    {
                        mIsContentDisplayed = false;
                        if (mRapidFireInfoActive)
                        {
                            if (mGameStateTimer <= 0.0f)
                            {
                                mGameStateTimer = mMonster.getCurrentActionTimer();
                                mRapidFireInfoActive = false;
                                _HUDObject.SendMessage("ShowRapidFireInfo", false);
                            }
                        }
                        else if (mGameStateTimer <= 0.0f && !mWaitForMath)
                        {
                            ProcessBigBossGameModeChange();
                        }
                    }
                    break;

                case CycleGameState.CONTENT_DIALOG:
                    {
                        // Give player time to admire prize before showing next question
                        mTweenTime -= Time.deltaTime;
                        if (mTweenTime < 0.0f)
                        {
                            mTweenTime = 0.0f;
                            _UiEndMonsterDB.SetVisibility(false);

                            if (mLevelUp)
                            {
                                mLevelUp = false;
                                CycleTrack track = _TrackList[0];
                                _CycleController.OnBossDefeated(track._CurThemeItemId);
                                bool weaponAwarded = (CommonInventoryDataOffline.pInstance.FindItem(track._WeaponIdToUnlock) != null);
                                bool isFireShotsAlreadyUnlocked = _CycleController.IsFireShotsAlreadyUnlocked();
                                _CycleController.UpdateShotsAlreadyUnlocked();

                                _HUDObject.SendMessage("Slide", false);

                                if (weaponAwarded && isFireShotsAlreadyUnlocked && !isAnyTracksTobuy()
                                    && UserInfo.pInstance != null && UserInfo.pInstance.UserID != null)
                                {
                                    OnBigBossEndDBOkBtnClick();
                                }
                                else
                                {
                                    _CycleController.UnlockWeapon(track._WeaponIdToUnlock, true);
                                    AdManager.pInstance.ShowAd(AdEventType.LEVELEND, AdOption.OPTION_IMMEDIATE);
                                    if (isAllTracksByedOut)
                                    {
                                        _UiBigBossEndDB.Show(track._WeaponIdToUnlock, weaponAwarded, isFireShotsAlreadyUnlocked);
                                    }
                                    else
                                    {
                                        _HUDObject.SendMessage("Slide", false);
                                        _UiUnlocked.Show(track._WeaponIdToUnlock, weaponAwarded, isFireShotsAlreadyUnlocked);
                                    }
                                    SetState(CycleGameState.CONTENT_BIGBOSS_DIALOG);
                                }
                            }
                            else
                            {
                                ProcessLevelUp();
                            }
                        }
                    }
                    break;

                case CycleGameState.CONTENT_BIGBOSS_DIALOG:
                    {
                    }
                    break;

                case CycleGameState.TRANSITION_THEME_LOAD:
                    {
                        if (mDynamicLoadedTransitionTheme != null)
                        {
                            TransitionTunnelLoaded();
                            mDynamicLoadedTransitionTheme = null;
                        }
                    }
                    break;

                case CycleGameState.AFTER_BOSS_WAIT:
                    {
                        if (mBigBossAfterDeathDelayTimer > 0.0f)
                        {
                            mBigBossAfterDeathDelayTimer -= Time.deltaTime;

                            if (mBigBossAfterDeathDelayTimer <= 0.0f)
                            {
                                mBigBossAfterDeathDelayTimer = 0.0f;
                                OnBigBossAfterDeathDelayTimeOut();
                            }
                        }
                    }
                    break;
                case CycleGameState.THEME_TRANSITION:
                    {
                        _CycleController.SetSpeed(_CycleController.Speed +
                                                  ((mCurrentSettings._CycleSpeed - _ContentSettings._CycleSpeed) / _ContentSettings._CycleBrakeTime * Time.deltaTime));

                        _CycleController._Camera.localPosition = Vector3.Lerp(_ContentSettings._CameraOffset, _CycleController._CameraOffset, mTweenTime / _ContentSettings._CycleBrakeTime);

                        if (_CycleController.Speed > mCurrentSettings._CycleSpeed)
                        {
                            _CycleController.SetSpeed(mCurrentSettings._CycleSpeed);
                            _CycleController._Camera.localPosition = _CycleController._CameraOffset;
                        }
                    }
                    break;
                case CycleGameState.CONTENT_ACCELERATE:
                    {
                        mIsContentDisplayed = false;

                        // Accelerate
                        mTweenTime += Time.deltaTime;
                        _CycleController.SetSpeed(_CycleController.Speed +
                                                  ((mCurrentSettings._CycleSpeed - _ContentSettings._CycleSpeed) / _ContentSettings._CycleBrakeTime * Time.deltaTime));

                        _CycleController._Camera.localPosition = Vector3.Lerp(_ContentSettings._CameraOffset, _CycleController._CameraOffset, mTweenTime / _ContentSettings._CycleBrakeTime);

                        if (_CycleController.Speed > mCurrentSettings._CycleSpeed)
                        {
                            _CycleController._AllowFiring = true;
                            _CycleController._AllowInput = true;
                            SetState(CycleGameState.NORMAL);
                            _CycleController.SetSpeed(mCurrentSettings._CycleSpeed);
                            _CycleController._Camera.localPosition = _CycleController._CameraOffset;

                            // Load first two sets of obstacles
                            mLastObstacleDistance = 50.0f;
                            LoadObstacles(false);
                            if (mState == CycleGameState.NORMAL)
                            {
                                mLastObstacleDistance += 50.0f;
                                LoadObstacles(false);
                            }
                        }
                    }
                    break;
                case CycleGameState.DEATH_SPIN:
                    {
                        mTweenTime += Time.deltaTime;
                        Vector3 bobbleOffset = _CycleController._Cycle.transform.localPosition;
                        bobbleOffset.z = Mathf.Lerp(0.0f, _CycleController._CameraOffset.z, mTweenTime / _CycleDeathSpinTime);
                        _CycleController._Cycle.transform.localPosition = bobbleOffset;
                        _CycleController._Cycle.transform.Rotate(0.0f, _CycleDeathSpinSpeed * Time.deltaTime, 0.0f);

                        if (bobbleOffset.z == _CycleController._CameraOffset.z)
                        {
                            mTweenTime = 0f;
                            _CycleController._Cycle.transform.localRotation = Quaternion.identity;
                            SetState(CycleGameState.DEAD);
                        }

                    }
                    break;
                case CycleGameState.DEAD:
                    {
                        if (_Lives <= 0)
                        {
                            SetState(CycleGameState.GAME_OVER);
                            if (mMonster != null)
                            {
                                Destroy(mMonster.gameObject);
                            }
                            mMonster = null;
                            _HUDObject.SendMessage("Slide", false);
                            _HUDObject.SendMessage("SetLives", _Lives);
                            _HUDObject.SendMessage("ShowGameOver");
                            if (mIsContentDisplayed)
                            {
                                mIsContentDisplayed = false;
                                _HUDObject.SendMessage("SlideContent", false);
                            }
                        }
                        else
                        {
                            mTweenTime += Time.deltaTime;
                            Vector3 bobbleOffset = _CycleController._Cycle.transform.localPosition;
                            bobbleOffset.z = Mathf.Lerp(_CycleController._CameraOffset.z, 0.0f, mTweenTime / _CycleDeathRespawnTime);
                            _CycleController._Cycle.transform.localPosition = bobbleOffset;

                            if (bobbleOffset.z == 0.0f)
                            {
                                // restore to speed before death in case we are in middle of deceleration
                                if (!IsBigBossInRapidFireMode())
                                {
                                    _CycleController.RestoreToSpeedBeforeDeath();
                                    if (mMonster != null)
                                    {
                                        mMonster.RestoreTargetSpeed();
                                    }
                                }

                                if (mIsContentDisplayed && mMonster != null)
                                {
                                    _HUDObject.SendMessage("UpdateHealth", _InitHealthNum);
                                    _HUDObject.SendMessage("SetLives", _Lives);
                                    if (mTimeUpTotalHealthLoss)
                                    {
                                        ProcessGameOver(false);
                                    }
                                    else
                                    {
                                        SetState(mPrevState);
                                    }
                                }
                                else
                                {
                                    if (mMonster != null)
                                    {
                                        if (mPlayMode == CycleGamePlayMode.BIGBOSS)
                                        {
                                            CycleMonsterActions curAction = mMonster.getCurrentAction();
                                            CycleMonsterState monsterState = mMonster._State;

                                            //if dead during a rapidfire and not attached back to spline then directly switch to rapidfire mode
                                            if (curAction == CycleMonsterActions.RAPID_FIRE)
                                            {
                                                SetState(CycleGameState.BOSS_FIRING);
                                            }
                                            //if dead during a re-attachment after rapid fire then directly switch to rapid fire
                                            else if (monsterState == CycleMonsterState.MOVE_TARGET)
                                            {
                                                SetState(CycleGameState.BOSS_FIRING);
                                            }
                                            else
                                            {
                                                SetState(mPrevState);
                                            }
                                        }
                                        else
                                        {
                                            SetState(mPrevState);
                                        }
                                    }
                                    else
                                    {
                                        _CycleController._AllowInput = true;
                                        SetState(CycleGameState.NORMAL);
                                    }
                                    _CycleController._AllowInput = true;
                                    _HUDObject.SendMessage("UpdateHealth", _InitHealthNum);
                                    _HUDObject.SendMessage("SetLives", _Lives);
                                }
                            }
                        }
                    }
                    break;
                case CycleGameState.GAME_OVER:
                    break;
            }
        }
    }

    public float GetDistanceFromPlayer(Spline sp, float dist)
    {
        float distFromPlayer;

        // the player is not on the monster's spline, calculate distance from the end of player's spline
        if (sp != _CycleController.mSpline)
        {
            distFromPlayer = _CycleController.mSpline.mLinearLength - _CycleController.CurrentPos + dist;
        }
        // else return simple calculation
        else
        {
            distFromPlayer = dist - _CycleController.CurrentPos;
        }
        return distFromPlayer;
    }

    void UpdateCurrentLessonData()
    {
        if (mCycleLessonData != null)
        {
            int lessonID = CmLessonData.pLessonID;
            CycleDifficultyMode difficulty = (CycleDifficultyMode)CmLessonData.pGamePlayLevel;
            if (mCurrentSettings != null)
            {
                difficulty = mCurrentSettings._DifficultyMode;
            }

            foreach (CycleLessonData lesson in mCycleLessonData)
            {
                if (lesson._LessonID == lessonID && lesson._Difficulty == difficulty)
                {
                    mCurrCycleLessonData = lesson;
                    _NumOfAnsReqForMonster = mCurrCycleLessonData._CorrectAnswersToBeatBoss;
                    mCycleHUD._MaxTimeDur = mCurrCycleLessonData._MathSessionDuration;
                    break;
                }
            }
        }
    }

    public void SetUpFirstTrack(CycleThemeData inTrackData)
    {
        Vector3 prevTrackPos = _TrackList[0].transform.position;
        Vector3 prevTrackForward = _TrackList[0].transform.forward;
        Quaternion prevTrackRot = _TrackList[0].transform.rotation;
        Transform cachedTrackTransform = (Instantiate(inTrackData._Track, prevTrackPos + prevTrackForward * _TrackStartOffset, prevTrackRot) as GameObject).transform;
        CycleTrack track = cachedTrackTransform.GetComponent<CycleTrack>();
        _TrackList.Add(track);
        track.Start();
    }

    public CycleTrack LoadTrack()
    {
        if (mCurrTrackData != null && mCurrTrackData.pIsReady && _TrackList != null && _TrackList.Count > 0)
        {
            return InstantiateTrack(mCurrTrackData);
        }
        else if (mPrevTrackData != null && mPrevTrackData.pIsReady && _TrackList != null && _TrackList.Count > 0)
        {
            return InstantiateTrack(mPrevTrackData);
        }

        return null;
    }

    CycleTrack InstantiateTrack(CycleThemeData inTrackData)
    {
        Transform lastTrackTransform = _TrackList[_TrackList.Count - 1].transform;
        Transform cachedTrackTransform = (Instantiate(inTrackData._Track, lastTrackTransform.position + lastTrackTransform.forward * _TrackPieceOffset, lastTrackTransform.rotation) as GameObject).transform;
        CycleTrack track = cachedTrackTransform.GetComponent<CycleTrack>();
        _TrackList.Add(track);

        track.Start();
        if (!_TutorialMode)
        {
            if (mNumMonsters > 0 && (mNumMonsters % _ContentSettings._MonstersToLevelUp) == 0)
            {
                track.SetColor(mCurrentSettings._Color2, false);
            }
            else
            {
                track.SetColor(mCurrentSettings._Color1, false);
            }
        }
        return track;
    }

    public void NextTrack(bool themeChange)
    {
        if (themeChange)
        {
            bool isUnlocked = ProcessUnlockNextTheme();
            if (!isUnlocked)
                RandomizeThemes(false);

            LoadTrack(mUnlockedTrackList[mUnlockedTrackList.Count - 1], OnNextThemeLoaded);
            SetState(CycleGameState.TRANSITION_THEME_LOAD);
        }
        else
        {
            _PreviousTrack = _TrackList[0];
            _TrackList.RemoveAt(0);

            CycleTrack track = _TrackList[0];
            _CycleController.SetSpline(track.mSpline);
        }

    }

    public void LoadTransitionTrack()
    {
        //create string from url
        string[] urlData = _TrackTransitionURL.Split('/');
        //load from url
        RsResourceManager.LoadAssetFromBundle(urlData[0] + "/" + urlData[1], urlData[2], new RsResourceEventHandler(TransitionTrackLoadEventHandler), typeof(GameObject));
    }

    void TransitionTrackLoadEventHandler(string inURL, RsResourceLoadEvent inEvent, float inProgress, object inObject)
    {
        if (inEvent == RsResourceLoadEvent.COMPLETE)
        {
            mDynamicLoadedTransitionTheme = (GameObject)inObject;
        }
    }

    void TransitionTunnelLoaded()
    {
        GameObject newTrackObject = mDynamicLoadedTransitionTheme;

        Vector3 prevTrackPos = _TrackList[0].transform.position;
        Vector3 prevTrackForward = _TrackList[0].transform.forward;
        Quaternion prevTrackRot = _TrackList[0].transform.rotation;

        DestroyAllTracks();

        //bypass this operation when the tunnel themes are same
        if (mPrevTrackData != null && mPrevTrackData._Theme != mCurrTrackData._Theme)
        {
            CacheMonsterObjects();
        }

        Transform cachedTrackTransform = (Instantiate(newTrackObject, prevTrackPos + prevTrackForward * _TrackTransitionOffset, prevTrackRot) as GameObject).transform;
        CycleTrack track = cachedTrackTransform.GetComponent<CycleTrack>();
        _TrackList.Add(track);
        track.Start();

        if (track != null && track._TrackMusic != null)
        {
            SnChannel.Play(track._TrackMusic, "Music_Pool", true);
        }

        _CycleController._AllowInput = false;
        _CycleController._AllowFiring = false;
        _CycleController.SetSpeed(mCurrentSettings._CycleSpeed);
        _CycleController.SetSpline(track.mSpline);

        SetState(CycleGameState.THEME_TRANSITION);
        _IsTransitionTrackLoaded = true;

        // unload the previous track data.
        if (mPrevTrackData != null)
        {
            mPrevTrackData.UnLoad();
            mPrevTrackData = null;
        }

        LoadTrack();
        _CycleController.UpdateWeapons();
        _CycleController._AllowInput = true;
    }

    public void OnThemeTransitionDone()
    {
        CycleTrack track = _TrackList[0];

        if (track != null && track._TrackMusic != null)
        {
            SnChannel.Play(track._TrackMusic, "Music_Pool", true);
        }

        ProcessLevelUp();
    }

    private void OnNextThemeLoaded(CycleThemeData inNewTrackData)
    {
        if (inNewTrackData != null)
        {
            GameObject newTrack = inNewTrackData._Track;
            UpdateGamePlaySettings(newTrack);
            UpdateCurrentLessonData();
            LoadTransitionTrack();
        }
    }

    void DestroyAllTracks()
    {
        if (_PreviousTrack != null)
        {
            Destroy(_PreviousTrack.gameObject);
        }

        foreach (CycleTrack track in _TrackList)
        {
            Destroy(track.gameObject);
        }

        _TrackList.Clear();
        _PreviousTrack = null;
    }

    void LoadObstacles(bool firstTime)
    {
        if (_UseMonsterSettingsXML && mMonster == null && mDynamicLoadedMonster == null && mCurrentSettings != null)
        {
            if ((mObstacleSets + 1) == mCurrentSettings._SetsBetweenContent || mLoadBigBossCheatActive || (_Lives == 1 && mNumMonstersPerLevel == 0))
            {
                if (mState != CycleGameState.BOSS_LOADING)
                {
                    bool isBigBoss = (mNumMonstersPerLevel > 0 && (mNumMonstersPerLevel % _ContentSettings._MonstersToLevelUp) == 0);
                    if (mLoadBigBossCheatActive)
                    {
                        isBigBoss = true;
                    }

                    LoadMonsterDynamic(isBigBoss ? CycleMonsterType.BIG_BOSS : CycleMonsterType.MINI_BOSS);
                }

                return;
            }
        }

        List<CycleTrack> trackList = new List<CycleTrack>(_TrackList);
        CycleTrack curTheme = trackList[0];
        trackList.RemoveAt(0);
        if (firstTime)
        {
            curTheme = trackList[0];
            trackList.RemoveAt(0);
        }

        // Create next difficulty level
        if (mCurrentSettings == null)
        {
            InitCurSettings(curTheme);
            if (!_TutorialMode)
            {
                ApplyTracksColor(mCurrentSettings._Color1);
            }
        }

        int distToNextObstacle = UnityEngine.Random.Range(mCurrentSettings._ObstacleDistance._Min, mCurrentSettings._ObstacleDistance._Max);

        float obstacleDistance = _TotalDistance + mLastObstacleDistance + distToNextObstacle;
        float localDistance = _CycleController.CurrentPos + mLastObstacleDistance + distToNextObstacle;
        mLastObstacleDistance = distToNextObstacle;
        int numObstacles = UnityEngine.Random.Range(mCurrentSettings._ObstacleCount._Min, mCurrentSettings._ObstacleCount._Max + 1);
        float shieldRate = UnityEngine.Random.Range(0, 100);
        bool[] shieldList = new bool[numObstacles];
        if (shieldRate <= mCurrentSettings._ShieldChance)
        {
            int numShields = UnityEngine.Random.Range(mCurrentSettings._ShieldCount._Min, Mathf.Min(mCurrentSettings._ShieldCount._Max, numObstacles) + 1);
            for (int i=0; i<numShields; i++)
            {
                shieldList[i] = true;
            }
            UtUtilities.Shuffle<bool>(shieldList);
        }

        Vector3 location;
        Quaternion rotation;

        for (int i=0; i<numObstacles; i++)
        {
            GameObject gameObject = GetObstacle(i, curTheme);
            CycleBaseObstacle obstacle = gameObject.GetComponent<CycleBaseObstacle>();
            _ObstacleList.Add(obstacle);

            // If track won't have enough length for full obstacle, fill in gaps while waiting for track to load
            if ((localDistance + obstacle._Length) > curTheme.mSpline.mLinearLength && trackList.Count == 0)
            {
                trackList.Add(LoadTrack());
            }

            // Cross track boundary, if possible
            if (localDistance > curTheme.mSpline.mLinearLength)
            {
                localDistance -= curTheme.mSpline.mLinearLength;
                curTheme = trackList[0];
                trackList.RemoveAt(0);
            }

            // If track will not have enough length for the full set, create new track to add onto end
            if ((localDistance + obstacle._Length) > curTheme.mSpline.mLinearLength && trackList.Count == 0)
            {
                trackList.Add(LoadTrack());
            }

            curTheme.mSpline.GetPosQuatByDist(localDistance, out location, out rotation);
            gameObject.transform.position = location;
            gameObject.transform.rotation = rotation;

            obstacle.Setup(localDistance, curTheme, trackList.Count > 0 ? trackList[0] : null);

            if (shieldList[i])
            {
                gameObject = (GameObject)Instantiate(mCurrentSettings._Shields[UnityEngine.Random.Range(0, mCurrentSettings._Shields.Length)]);
                CycleBaseObstacle shield = gameObject.GetComponent<CycleBaseObstacle>();
                _ObstacleList.Add(shield);

                gameObject.transform.position = location;
                gameObject.transform.rotation = rotation;

                if ((localDistance + shield._Length) > curTheme.mSpline.mLinearLength && trackList.Count == 0)
                {
                    trackList.Add(LoadTrack());
                }

                shield.Setup(localDistance, curTheme, trackList.Count > 0 ? trackList[0] : null);
                shield._DeleteDistance = obstacleDistance + shield._Length - _CycleController._CameraOffset.z;
            }

            localDistance += obstacle._Length;
            obstacleDistance += obstacle._Length;
            mLastObstacleDistance += obstacle._Length;
            obstacle._DeleteDistance = obstacleDistance - _CycleController._CameraOffset.z;
        }

        mObstacleSets++;

        if (mLoadBigBossCheatActive)
        {
            if (_UseMonsterSettingsXML )
            {
                ApplyDynamicLoadedMonster(CycleMonsterType.BIG_BOSS, localDistance, curTheme, trackList.Count > 0 ? trackList[0] : null, mDynamicLoadedMonster);
            }
            else
            {
                LoadBigBoss(localDistance, curTheme, trackList.Count > 0 ? trackList[0] : null);
            }

            mLoadBigBossCheatActive = false;
        }
        else if (mObstacleSets == mCurrentSettings._SetsBetweenContent)
        {
            if (_UseMonsterSettingsXML)
            {
                bool isBigBoss = (mNumMonstersPerLevel > 0 && (mNumMonstersPerLevel % _ContentSettings._MonstersToLevelUp) == 0);
                ApplyDynamicLoadedMonster(isBigBoss ? CycleMonsterType.BIG_BOSS : CycleMonsterType.MINI_BOSS, localDistance, curTheme, trackList.Count > 0 ? trackList[0] : null, mDynamicLoadedMonster);
            }
            else if (mNumMonstersPerLevel > 0 && (mNumMonstersPerLevel % _ContentSettings._MonstersToLevelUp) == 0)
            {
                LoadBigBoss(localDistance, curTheme, trackList.Count > 0 ? trackList[0] : null);
            }
            else
            {
                LoadMonster(localDistance, curTheme, trackList.Count > 0 ? trackList[0] : null);
            }
        }

        mNextObstacleDistance.Add(obstacleDistance);
    }

    void ForceLoadMonster()
    {
        List<CycleTrack> trackList = new List<CycleTrack>(_TrackList);
        CycleTrack curTheme = trackList[0];
        trackList.RemoveAt(0);

        int distToNextObstacle = UnityEngine.Random.Range(mCurrentSettings._ObstacleDistance._Min, mCurrentSettings._ObstacleDistance._Max);

        mLastObstacleDistance = distToNextObstacle;
        float localDistance = _CycleController.CurrentPos + distToNextObstacle;

        if (_UseMonsterSettingsXML)
        {
            ApplyDynamicLoadedMonster(CycleMonsterType.MINI_BOSS, localDistance, curTheme, trackList.Count > 0 ? trackList[0] : null, mDynamicLoadedMonster);
        }
        else
        {
            LoadMonster(localDistance, curTheme, trackList.Count > 0 ? trackList[0] : null);
        }

        mNextObstacleDistance.Add(_TotalDistance + distToNextObstacle);
    }

    GameObject GetObstacle(int i, CycleTrack curTheme)
    {
        CycleDifficultySettings theSettings = mCurrentSettings;
        if (_TutorialMode)
        {
            GameObject gameObject = (GameObject)Instantiate(theSettings._Obstacles[mTutorialObstacle]);
            mTutorialObstacle = (++mTutorialObstacle) % theSettings._Obstacles.Length;
            return gameObject;
        }
        else
        {
            return (GameObject)Instantiate(theSettings._Obstacles[UnityEngine.Random.Range(0, theSettings._Obstacles.Length)]);
        }

    }

    void LoadMonster(float distance, CycleTrack track, CycleTrack nextTrack)
    {
        mObstacleSets = 0;

        SetState(CycleGameState.CONTENT_APPROACH);

        mNextObstacleDistance.Clear();

        // Add in distance for content to slow to boss page, and distance for the boss page to the leave to the boss.
        distance += mCurrentSettings._CycleSpeed * _ContentSettings._CycleBrakeTime - .5f * _ContentSettings._CycleBrakeTime * _ContentSettings._CycleBrakeTime *
                    ((mCurrentSettings._CycleSpeed - _ContentSettings._CycleSpeed) / _ContentSettings._CycleBrakeTime) + _ContentSettings._MonsterDistance;

        if (distance > track.mSpline.mLinearLength)
        {
            distance -= track.mSpline.mLinearLength;
            if (nextTrack == null)
            {
                nextTrack = LoadTrack();
            }

            track = nextTrack;
        }

        GameObject go = (GameObject)Instantiate(track._Monster[UnityEngine.Random.Range(0, track._Monster.Length)]);
        mMonster = go.GetComponent<CycleMonster>();
        mMonster.SetSpline(track.mSpline);
        mMonster.SetPosOnSpline(distance);

        mPlayMode = CycleGamePlayMode.MONSTER;
    }

    void LoadBigBoss(float distance, CycleTrack track, CycleTrack nextTrack)
    {
        mNumCorrectAnsForEntireBigBoss = 0;
        mObstacleSets = 0;

        SetState(CycleGameState.CONTENT_APPROACH);

        mNextObstacleDistance.Clear();

        // Add in distance for content to slow to boss page, and distance for the boss page to the leave to the boss.

        distance += mCurrentSettings._CycleSpeed * _ContentSettings._CycleBrakeTime - .5f * _ContentSettings._CycleBrakeTime * _ContentSettings._CycleBrakeTime *
                    ((mCurrentSettings._CycleSpeed - _ContentSettings._CycleSpeed) / _ContentSettings._CycleBrakeTime) + _ContentSettings._BigBossDistance;;

        if (distance > track.mSpline.mLinearLength)
        {
            distance -= track.mSpline.mLinearLength;
            if (nextTrack == null)
            {
                nextTrack = LoadTrack();
            }

            track = nextTrack;
        }

        GameObject go = (GameObject)Instantiate(track._BigBoss);

        mMonster = go.GetComponent<CycleMonster>();
        mMonster.SetSpline(track.mSpline);
        mMonster.SetPosOnSpline(distance);
        mMonster.SetTartget(_CycleController.gameObject);

        mPlayMode = CycleGamePlayMode.BIGBOSS;
    }

    void ApplyDynamicLoadedMonster(CycleMonsterType inBossType, float distance, CycleTrack track, CycleTrack nextTrack, GameObject dynamicLoadedObj)
    {
        mObstacleSets = 0;

        SetState(CycleGameState.CONTENT_APPROACH);

        mNextObstacleDistance.Clear();

        // Add in distance for content to slow to boss page, and distance for the boss page to the leave to the boss.
        if (inBossType == CycleMonsterType.BIG_BOSS)
        {
            mNumCorrectAnsForEntireBigBoss = 0;
            distance += mCurrentSettings._CycleSpeed * _ContentSettings._CycleBrakeTime - .5f * _ContentSettings._CycleBrakeTime * _ContentSettings._CycleBrakeTime *
                        ((mCurrentSettings._CycleSpeed - _ContentSettings._CycleSpeed) / _ContentSettings._CycleBrakeTime) + _ContentSettings._BigBossDistance;
        }
        else if (inBossType == CycleMonsterType.MINI_BOSS)
        {
            distance += mCurrentSettings._CycleSpeed * _ContentSettings._CycleBrakeTime - .5f * _ContentSettings._CycleBrakeTime * _ContentSettings._CycleBrakeTime *
                        ((mCurrentSettings._CycleSpeed - _ContentSettings._CycleSpeed) / _ContentSettings._CycleBrakeTime) + _ContentSettings._MonsterDistance;
        }

        if (distance > track.mSpline.mLinearLength)
        {
            distance -= track.mSpline.mLinearLength;
            if (nextTrack == null)
            {
                nextTrack = LoadTrack();
            }

            track = nextTrack;
        }

        GameObject go = (GameObject)Instantiate(dynamicLoadedObj);
        mMonster = go.GetComponent<CycleMonster>();
        mMonster.SetSpline(track.mSpline);
        mMonster.SetPosOnSpline(distance);

        if (inBossType == CycleMonsterType.BIG_BOSS)
        {
            mMonster.SetTartget(_CycleController.gameObject);
            mPlayMode = CycleGamePlayMode.BIGBOSS;
        }
        else if (inBossType == CycleMonsterType.MINI_BOSS)
        {
            mPlayMode = CycleGamePlayMode.MONSTER;
        }


        Destroy(mDynamicLoadedMonster);

        if (mMonster != null)
        {
            mMonster.ApplyCurrentSettings(mCurrMonsterSettings);
        }
    }

    void InitCurSettings(CycleTrack inTrack)
    {
        if (CmLessonData.pGamePlayLevel == 0)
        {
            mCurrentSettings = inTrack._EasySettings;
        }
        else if (CmLessonData.pGamePlayLevel == 1)
        {
            mCurrentSettings = inTrack._MediumSettings;
        }
        else
        {
            mCurrentSettings = inTrack._HardSettings;
        }
    }

    void ApplyTracksColor(Color inColor)
    {
        foreach (CycleTrack track in _TrackList)
        {
            if (track != null)
            {
                track.SetColor(inColor, false);
            }
        }
    }

    void DisplayQuestion()
    {
        string contentText = string.Empty;
        Texture contentTexture = null;

        if (mContent.pQuestionList.Length <= mCurrentQuestionNum)
        {
            return;
        }

        if (mContent.pQuestionList[mCurrentQuestionNum].pDisplayArea.pText != null && mContent.pQuestionList[mCurrentQuestionNum].pDisplayArea.pText.Count > 0)
        {
            string currText = mContent.pQuestionList[mCurrentQuestionNum].pDisplayArea.pText[0];
            for (int i=1; i < mContent.pQuestionList[mCurrentQuestionNum].pDisplayArea.pText.Count; i++)
            {
                currText = currText + " " + mContent.pQuestionList[mCurrentQuestionNum].pDisplayArea.pText[i];
            }
            contentText = currText;
        }

        if (mContent.pQuestionList[mCurrentQuestionNum].pDisplayArea.pImage != null)
        {
            string imageUrl = mContent.pQuestionList[mCurrentQuestionNum].pDisplayArea.pImage["128x128"];
            contentTexture = (Texture)mAssets.LoadAsset(imageUrl);
        }

        _HUDObject.SendMessage("SetQuestion", contentText);
        if (contentTexture != null)
            _HUDObject.SendMessage("SetQuestion", contentTexture);
        mMonster.DisplayAnswers(mContent.pQuestionList[mCurrentQuestionNum].pAnswerList, _ContentSettings._BlankChangeTime, mAssets);
    }

    public void DisplayCorrectAnswer()
    {
        mIsAnswerInputEnabled = false;
        mCorrectAnswerDisplayTimer = _CorrectAnswerDispTime;
        // hide the previous question and show correct answer
        if (mContent.pQuestionList.Length <= mCurrentQuestionNum)
        {
            return;
        }

        int correctIndex = -1;
        List<CmAnswerItem> pAnsList = mContent.pQuestionList[mCurrentQuestionNum].pAnswerList;

        for (int i = 0; i < pAnsList.Count; i++)
        {
            if (pAnsList[i].pbCorrect)
            {
                correctIndex = i;
                break;
            }
        }

        if (correctIndex != -1)
        {
            if (mContent.pQuestionList[mCurrentQuestionNum].pDisplayArea.pText != null && mContent.pQuestionList[mCurrentQuestionNum].pDisplayArea.pText.Count > 0)
            {
                string currText = mContent.pQuestionList[mCurrentQuestionNum].pDisplayArea.pText[0];
                for (int i=1; i < mContent.pQuestionList[mCurrentQuestionNum].pDisplayArea.pText.Count; i++)
                {
                    currText = currText + " " + mContent.pQuestionList[mCurrentQuestionNum].pDisplayArea.pText[i];
                }

                currText = currText + " " + pAnsList[correctIndex].pText[0];
                for (int i=1; i<pAnsList[correctIndex].pText.Count; i++)
                {
                    currText = currText + " " + pAnsList[correctIndex].pText[i];
                }

                mCycleHUD.SetQuestion(currText);
            }
            else if (pAnsList[correctIndex].pImage != null)
            {
                string imageUrl = pAnsList[correctIndex].pImage["128x128"];
                Texture tex = (Texture)mAssets.LoadAsset(imageUrl);
                if (tex != null)
                {
                    mCycleHUD.SetQuestion(tex);
                }
            }
        }

        mCycleHUD.UpdateCorrectAnswerDisplay(true);
    }

    public bool CheckForAnswer(Vector2 position)
    {
        CycleMonsterArm monsterArm = mMonster.CheckForAnswer(position);
        if (monsterArm != null)
        {
            mNumAttempts++;
            if (monsterArm._Correct)
            {
                mCM.SetResultSuccess(monsterArm._RK);
                mNumCorrect++;
                mNumCorrectRound++;
                mNumAnsweredCorrect++;

                // Sub total of all questions answered correctly during a big boss fight
                if (mPlayMode == CycleGamePlayMode.BIGBOSS)
                {
                    mNumCorrectAnsForEntireBigBoss++;
                }

                if (mNumAnsweredCorrect <= _NumOfAnsReqForMonster)
                {
                    mCycleHUD.SetQuestsAnsweredData("" + mNumAnsweredCorrect + "/" + _NumOfAnsReqForMonster);
                }
                else
                {
                    mCycleHUD.SetQuestAnsweredUi(false);
                }
                mCycleHUD.UpdateMultiplierBar(mNumAnsweredCorrect);
                mMonster.AwardCorrectAnswerPoints(monsterArm, mCycleHUD.GetPointMultiplier());
            }
            else
            {
                int penalty = CmLessonData.pLessonTable.GetValue<int>(CmLessonData.pLessonTable.GetFieldIndex("tfPointsDeducted"), CmLessonData.pContentLevel);
                mCycleHUD.AddScore(-penalty);
                mCM.SetResultFailure(monsterArm._RK);

                if (_Lives > 0)
                {
                    DisplayCorrectAnswer();
                }
            }

            mCurrentQuestionNum++;

            if (monsterArm._Correct)
            {
                DisplayNextQuestion();
            }

            return true;
        }

        return false;
    }

    public void DisplayNextQuestion()
    {
        mIsAnswerInputEnabled = true;
        if ((mCycleHUD.GetHealth() > 0 && _Lives > 0) || mForcedBoss)
        {
            // Continue the game until the game ends.
            if (mCurrentQuestionNum < mMinNumQuestionsPerRound)
            {
                DisplayQuestion();
            }
            else if (mPlayMode == CycleGamePlayMode.BIGBOSS)
            {
                ProcessBigBossGameModeChange();
            }
            else
            {
                ProcessMonsterGameOver(true);
            }
        }
    }

    public override void OnTimeUp()
    {
        mIsAnswerInputEnabled = false;
        if (mMonster != null)
        {
            mMonster.HideAnsTextsOnAllArms(true);
        }

        if (IsInMathState())
        {
            if (mState == CycleGameState.CONTENT_SLOWING ||
                mState == CycleGameState.CONTENT_NORMAL)
            {
                // hide the display question texture and add score penality
                _HUDObject.SendMessage("SetQuestion", string.Empty);
                _HUDObject.SendMessage("RemoveQuestionTexture", null, SendMessageOptions.DontRequireReceiver);

                SnChannel.StopPool("SFX_Time");
                //fire continuously and destory ship
                if (mForcedBoss)
                {
                    mForcedBoss = false;
                    _HUDObject.SendMessage("RemoveQuestionText", string.Empty);
                    mTimeUpTotalHealthLoss = true;
                    SetState(CycleGameState.DEATH_SPIN);
                    OnLose();

                }
                else if (mNumAnsweredCorrect < _NumOfAnsReqForMonster)
                {
                    _HUDObject.SendMessage("RemoveQuestionText", string.Empty);
                    mTimeUpTotalHealthLoss = true;
                    int penalty = CmLessonData.pLessonTable.GetValue<int>(CmLessonData.pLessonTable.GetFieldIndex("tfPointsDeducted"), CmLessonData.pContentLevel) * 5;
                    mCycleHUD.AddScore(-penalty);

                    SetState(CycleGameState.DEATH_SPIN);
                    OnLose(false);
                }
                else // If level up, let the destruction go for a few seconds before loading level
                {
                    if (_BossDefeatSound != null)
                    {
                        SnChannel.Play(_BossDefeatSound, "SFX_Pool", 0, true);
                    }
                    bool isPlayAnim = false;
                    if (mPlayMode == CycleGamePlayMode.MONSTER)
                    {
                        isPlayAnim = mMonster.PlayAnim(MonsterAnimType.DEFEAT, WrapMode.Once);
                    }
                    else if (mPlayMode == CycleGamePlayMode.BIGBOSS && mMonster.IsCurActionEscape())
                    {
                        isPlayAnim = mMonster.PlayAnim(MonsterAnimType.DEFEAT, WrapMode.Once);
                    }

                    if (!isPlayAnim)
                    {
                        ProcessGameOver(true);
                    }
                }
                return;
            }
        }

        if (mPlayMode == CycleGamePlayMode.BIGBOSS)
        {
            if (mState != CycleGameState.CONTENT_APPROACH && mMonster != null)
            {
                if (mMonster.getCurrentAction() != CycleMonsterActions.RAPID_FIRE && !mWaitForMath)
                {
                    ProcessBigBossGameModeChange();
                }
            }
        }
    }

    //might be necessary to elaborate there for other game mode
    public void ProcessGameOver(bool reqQuestsAnsweredInTime)
    {
        if (mPlayMode == CycleGamePlayMode.BIGBOSS)
        {
            ProcessBigBossGameModeChange();
        }
        else
        {
            ProcessMonsterGameOver(reqQuestsAnsweredInTime);
        }
    }

    public void ProcessMonsterGameOver(bool reqQuestsAnsweredInTime)
    {
        mCM.EndRound(true);

        if (CmLessonData.pCurMastered)
        {
            MasteryData.AddLesson(CmLessonData.pActivityID, CmLessonData.pLessonID);
        }

        if (mMonster != null)
        {
            Destroy(mMonster.gameObject);
        }

        mMonster = null;
        bool levelUp = false;
        mNumMonstersPerLevel++;

        // Display end of content splash
        string titleString = string.Empty;
        int blastsEarned = 0;
        int bonusPoints = 0;

        foreach (CycleContentRewardSettings reward in _ContentRewardSettings)
        {
            if (mNumCorrectRound >= reward._NumCorrect)
            {
                titleString = StringTable.GetStringData(reward._TitleID, reward._Title);
                blastsEarned = reward._BlastsEarned;
                bonusPoints = reward._BonusPoints;
                mCycleHUD.AddScore(bonusPoints);
                break;
            }
        }

        if (levelUp)
        {
            if (mCurrentSettings._DifficultyMode == CycleDifficultyMode.HYPER)
            {
                titleString = StringTable.GetStringData(_ContentSettings._HyperModeTextID, _ContentSettings._HyperModeText);
            }
            else
            {
                titleString = StringTable.GetStringData(_ContentSettings._LevelUpTextID, _ContentSettings._LevelUpText);
            }
        }

        if (blastsEarned > 0)
        {
            _CycleController._NumBlasts = Mathf.Min(_MaxBlasts, _CycleController._NumBlasts + blastsEarned);
            _HUDObject.SendMessage("SetBlasts", _CycleController._NumBlasts);
        }

        if (reqQuestsAnsweredInTime)
        {
            _HUDObject.SendMessage("RemoveQuestionText", string.Empty);
            _HUDObject.SendMessage("RemoveQuestionTexture", null, SendMessageOptions.DontRequireReceiver);
            _HUDObject.SendMessage("SlideContent", false);
            SetState(CycleGameState.CONTENT_DIALOG);

            mTweenTime = _UiEndMonsterDB._VisibleTime;
            _UiEndMonsterDB.Show(titleString, blastsEarned, mNumCorrectRound, bonusPoints);

            AnalyticAgent.LogEvent("ContentSuccess", "Topic:" + CmLessonData.pLessonDisplayName);
        }
        else
        {
            _HUDObject.SendMessage("RemoveQuestionText", string.Empty);
            _HUDObject.SendMessage("RemoveQuestionTexture", null, SendMessageOptions.DontRequireReceiver);
            _HUDObject.SendMessage("SlideContent", false);
            SetState(CycleGameState.CONTENT_DIALOG);

            mTweenTime = 0.0f;
        }

        LoadContent();
        mPlayMode = CycleGamePlayMode.NORMAL;
    }

    public void ProcessBigBossGameOver()
    {
        mCM.EndRound(true);
        if (CmLessonData.pCurMastered)
        {
            MasteryData.AddLesson(CmLessonData.pActivityID, CmLessonData.pLessonID);
        }

        if (mMonster != null)
        {
            Destroy(mMonster.gameObject);
        }

        mMonster = null;

        mBigBossAfterDeathDelayTimer = _AfterBigBossDeathDelayTime;
        SetState(CycleGameState.AFTER_BOSS_WAIT);

        mCycleHUD.SetDisabled(true);
    }

    void OnBigBossAfterDeathDelayTimeOut()
    {
        mCycleHUD.SetDisabled(false);

        UpdateNumMonstersHitted();
        mLevelUp = true;
        mNumMonstersPerLevel = 0;


        // Display end of content splash
        string titleString = string.Empty;
        int blastsEarned = 0;
        int bonusPoints = 0;

        foreach (CycleContentRewardSettings reward in _ContentRewardSettings)
        {
            if (mNumCorrectAnsForEntireBigBoss >= reward._NumCorrect)
            {
                titleString = StringTable.GetStringData(reward._TitleID, reward._Title);
                blastsEarned = reward._BlastsEarned;
                bonusPoints = reward._BonusPoints;
                mCycleHUD.AddScore(bonusPoints);
                break;
            }
        }

        if (mLevelUp)
        {
            if (mCurrentSettings._DifficultyMode == CycleDifficultyMode.HYPER)
            {
                titleString = StringTable.GetStringData(_ContentSettings._HyperModeTextID, _ContentSettings._HyperModeText);
            }
            else
            {
                titleString = StringTable.GetStringData(_ContentSettings._LevelUpTextID, _ContentSettings._LevelUpText);
            }
        }

        if (blastsEarned > 0)
        {
            _CycleController._NumBlasts = Mathf.Min(_MaxBlasts, _CycleController._NumBlasts + blastsEarned);
            _HUDObject.SendMessage("SetBlasts", _CycleController._NumBlasts);
        }

        _HUDObject.SendMessage("RemoveQuestionText", string.Empty);
        _HUDObject.SendMessage("RemoveQuestionTexture", null, SendMessageOptions.DontRequireReceiver);
        _HUDObject.SendMessage("SlideContent", false);
        SetState(CycleGameState.CONTENT_DIALOG);

        mTweenTime = _UiBigBossEndDB._VisibleTime;
        _UiEndMonsterDB.Show(titleString, blastsEarned, mNumCorrectAnsForEntireBigBoss, bonusPoints);
        _CycleController._AllowInput = false;

        mNumCorrectAnsForEntireBigBoss = 0;
    }
    public void ProcessBigBossGameModeChange()
    {
        mNumAnsweredCorrect = 0;
        mCycleHUD.SetQuestsAnsweredData("" + mNumAnsweredCorrect + "/" + _NumOfAnsReqForMonster);
        mCycleHUD.SetMultiplierBar(_NumOfAnsReqForMonster);
        if (mState != CycleGameState.BOSS_FIRING)
        {
            mCM.EndRound(true);
            LoadContent();
        }

        if (mMonster != null)
        {
            CycleMonsterActions curAction = mMonster.getCurrentAction();

            // Stop playing math as there are no monster nearby...
            if (curAction == CycleMonsterActions.MATH)
            {
                _HUDObject.SendMessage("RemoveQuestionText", string.Empty);
                _HUDObject.SendMessage("RemoveQuestionTexture", null, SendMessageOptions.DontRequireReceiver);
                _HUDObject.SendMessage("SlideContent", false);
            }
            else if (curAction == CycleMonsterActions.RAPID_FIRE)
            {
                _CycleController.SwithStateBossFight(false);
            }
            //start next action
            mMonster.TransitToNextAction();
            CycleMonsterActions newAction = mMonster.getCurrentAction();
            int newActionTimer = mMonster.getCurrentActionTimer();

            switch (newAction)
            {
                case CycleMonsterActions.IDLE:
                    break;
                case CycleMonsterActions.MATH:
                    {
                        //wait for monster to move close to Player (may move maunally)
                        if (mMonster.IsCurActionOtherThanFirstMath())
                        {
                            mWaitForMath = true;
                        }
                    }
                    break;
                case CycleMonsterActions.RAPID_FIRE:
                    {
                        mCycleHUD.SlideLivesItem(true);
                        SetState(CycleGameState.BOSS_FIRING);
                        _CycleController._AllowInput = true;
                        _CycleController.SwithStateBossFight(true);
                        mGameStateTimer = newActionTimer;
                        if (!mRapidFireInfoTriggered)
                        {
                            mRapidFireInfoTriggered = true;
                            mRapidFireInfoActive = true;
                            _HUDObject.SendMessage("ShowRapidFireInfo", true);
                            mGameStateTimer = _RapidFireInfoDuration;
                        }
                    }
                    break;
                case CycleMonsterActions.ESCAPE:
                    {
                        ProcessBigBossGameOver();
                    }
                    break;
            }
        }
    }

    void ProcessLevelUp()
    {
        SetState(CycleGameState.CONTENT_ACCELERATE);
        _HUDObject.SendMessage("Slide", true);

        if (_CycleGoSound != null)
            SnChannel.Play(_CycleGoSound, "SFX_Pool", true);
    }

    bool ProcessThemeChange()
    {
        mNumLevelsCompleted++;
        NextTrack(true);
        return true;
    }

    public void StartContentQuick()
    {
        mWaitForMath = false;
        mNumAnsweredCorrect = 0;
        _CycleController._AllowInput = false;
        mIsAnswerInputEnabled = true;
        SetState(CycleGameState.CONTENT_SLOWING);

        _CycleController.SetSpeed(Mathf.Lerp(mCurrentSettings._CycleSpeed, _ContentSettings._CycleSpeed, 100.0f));
        _HUDObject.SendMessage("Slide", false);
        _HUDObject.SendMessage("SlideContent", true);
        mTweenTime = 0.0f;
        mCycleHUD.ShowGameTime(true, mCycleHUD._MaxTimeDur);
    }

    void UpdateNumMonstersHitted()
    {
        if (mCurrentSettings._DifficultyMode == CycleDifficultyMode.HYPER)
        {
            return;
        }

        mNumMonsters++;
    }

    void UpdateGamePlaySettings(GameObject newThemeGameObj)
    {
        CycleTrack newTrack = newThemeGameObj.GetComponent<CycleTrack>();
        Color inColor;
        if (mNumMonsters > 0 && (mNumMonsters % _NumOfLevelsToChangeDifficulty) == 0)
        {
            if (mCurrentSettings._DifficultyMode == CycleDifficultyMode.EASY)
            {
                mCurrentSettings = newTrack._MediumSettings;
            }
            else if (mCurrentSettings._DifficultyMode == CycleDifficultyMode.MEDIUM)
            {
                mCurrentSettings = newTrack._HardSettings;
            }
            else if (mCurrentSettings._DifficultyMode == CycleDifficultyMode.HARD)
            {
                mCurrentSettings = newTrack._HyperSettings;
            }

            mNumMonsters = 0;
            inColor = mCurrentSettings._Color1;
        }
        else
        {
            if (mCurrentSettings._DifficultyMode == CycleDifficultyMode.EASY)
            {
                mCurrentSettings = newTrack._EasySettings;
            }
            else if (mCurrentSettings._DifficultyMode == CycleDifficultyMode.MEDIUM)
            {
                mCurrentSettings = newTrack._MediumSettings;
            }
            else if (mCurrentSettings._DifficultyMode == CycleDifficultyMode.HARD)
            {
                mCurrentSettings = newTrack._HardSettings;
            }
            else if (mCurrentSettings._DifficultyMode == CycleDifficultyMode.HYPER)
            {
                mCurrentSettings = newTrack._HyperSettings;
            }

            inColor = mCurrentSettings._Color2;
        }

        foreach (CycleTrack track in _TrackList)
        {
            if (track != null)
            {
                track.SetColor(inColor, true);
            }
        }
    }

    // Process Callbacks to Touch Manager for Game Specific Touch Events
    public void OnFingerDown(int intFingers, Vector2 vecPosition)
    {
        if (mState == CycleGameState.CONTENT_NORMAL && mIsAnswerInputEnabled && !_Paused)
        {
            CheckForAnswer(new Vector2(vecPosition.x, Screen.height - vecPosition.y));
        }
    }

    public static bool IsItemAvailable(int itemID)
    {
        return CommonInventoryDataOffline.pInstance.IsItemPurchased("" + itemID);
    }

    bool ProcessUnlockNextTheme()
    {
        if (mLockedTrackList.Count > 0)
        {
            CycleThemeData curUnlockTrackData = null;
            for (int i=0; i<mLockedTrackList.Count; i++)
            {
                if (IsItemAvailable(mLockedTrackList[i]._InventoryID))
                {
                    curUnlockTrackData = mLockedTrackList[i];
                }
            }
            if (curUnlockTrackData != null)
            {
                mLockedTrackList.Remove(curUnlockTrackData);
                mUnlockedTrackList.Add(curUnlockTrackData);
                if (CommonInventoryDataOffline.pInstance.FindItem(curUnlockTrackData._InventoryID) == null)
                {
                    CommonInventoryDataOffline.pInstance.AddItem(curUnlockTrackData._InventoryID, true);
                }

                return true;
            }
        }
        return false;
    }

    void RandomizeThemes(bool initial)
    {
        if (mRandIndex >= mUnlockedTrackList.Count || initial)
        {
            mRandIndex = 0;
        }

        CycleThemeData zeroTheme = _TrackPieceData[0];
        CycleThemeData lastTheme = mUnlockedTrackList[mUnlockedTrackList.Count - 1];

        if (initial)
        {
            mUnlockedTrackList.Remove(zeroTheme);
        }
        else
        {
            mUnlockedTrackList.Remove(lastTheme);
        }

        CycleThemeData[] shuffledPieces = mUnlockedTrackList.ToArray();
        if (mRandIndex == 0)
        {
            UtUtilities.Shuffle<CycleThemeData>(shuffledPieces);
        }

        mUnlockedTrackList.Clear();

        if (!initial)
        {
            mUnlockedTrackList.Add(lastTheme);
        }

        for (int i=0; i<shuffledPieces.Length; i++)
        {
            mUnlockedTrackList.Add(shuffledPieces[i]);
        }

        if (initial)
        {
            mUnlockedTrackList.Add(zeroTheme);
        }

        mRandIndex++;
    }

    public void ShowInventory(bool isVisible, GameObject messageObject)
    {
        mInventoryMsgObject = isVisible ? messageObject : null;

        mCycleHUD.SetVisibility(!isVisible);
        ShowInventory(isVisible);
    }

    public void ShowInventory(bool isVisible)
    {
        if (isVisible)
        {
            LoadInventoryResource();
        }
        else
        {
            Destroy(mCycleInvMenu.gameObject);
            mCycleInvMenu = null;
        }
    }

    bool IsInMathState()
    {
        if (mPlayMode == CycleGamePlayMode.MONSTER)
        {
            return true;
        }
        else if (mPlayMode == CycleGamePlayMode.BIGBOSS && mMonster != null && mMonster.IsInMathAction())
        {
            return true;
        }

        return false;
    }

    // Depending on the state of the current track and what is being passed in, either reseuse the prev data instance or kill it and reload data
    public void LoadTrack(CycleThemeData themeData, CycleTrackLoadEventHandler inCallback)
    {
        if (mCurrTrackData != themeData || (mCurrTrackData != null && mCurrTrackData.pIsReady == false))
        {
            UnLoadMonsterBundles(CycleMonsterType.MINI_BOSS);
            UnLoadMonsterBundles(CycleMonsterType.BIG_BOSS);
            mPrevTrackData = mCurrTrackData;
            mCurrTrackData = themeData;
            mCurrTrackData.Load(inCallback);
        }
        else
        {
            inCallback(mCurrTrackData);
        }
    }

    public bool OnBigBossEndDBOkBtnClick()
    {
        return ProcessThemeChange();
    }

    void DestroyAllObstacles()
    {
        foreach (CycleBaseObstacle obstacle in _ObstacleList)
        {
            if (obstacle != null)
            {
                Destroy(obstacle.gameObject);
            }
        }

        _ObstacleList.Clear();
    }

    public void InitMonsterSettings()
    {
        if (mMonsterSettings == null && _MonsterSettingsXML.Length > 0)
        {
            RsResourceManager.Load(_MonsterSettingsXML, MonsterXmlLoadEventHandler);
        }

        if (mCycleLessonData == null && _LessonDataSettingsXML.Length > 0)
        {
            RsResourceManager.Load(_LessonDataSettingsXML, LessonDataXmlLoadEventHandler);
        }
    }

    public void MonsterXmlLoadEventHandler(string inURL, RsResourceLoadEvent inEvent, float inProgress, object inObject)
    {
        switch (inEvent)
        {
            case RsResourceLoadEvent.COMPLETE:
                {
                    if (inObject != null)
                    {
                        using (StringReader reader = new StringReader((string)inObject))
                        {
                            XmlSerializer serializer = new XmlSerializer(typeof(CycleMonsterSettings[]));
                            mMonsterSettings = (CycleMonsterSettings[])serializer.Deserialize(reader);
                        }
                    }
                }
                break;

            case RsResourceLoadEvent.ERROR:
                {
                    UtDebug.LogError("Monster settings missing!!!");
                }
                break;
        }
    }

    public void LessonDataXmlLoadEventHandler(string inURL, RsResourceLoadEvent inEvent, float inProgress, object inObject)
    {
        switch (inEvent)
        {
            case RsResourceLoadEvent.COMPLETE:
                {
                    if (inObject != null)
                    {
                        using (StringReader reader = new StringReader((string)inObject))
                        {
                            XmlSerializer serializer = new XmlSerializer(typeof(CycleLessonData[]));
                            mCycleLessonData = (CycleLessonData[])serializer.Deserialize(reader);
                        }
                    }
                }
                break;

            case RsResourceLoadEvent.ERROR:
                {
                    UtDebug.LogError("Lesson data settings missing!!!");
                }
                break;
        }
    }

    public CycleMonsterSettings GetCurrMonsterSettings(CycleMonsterType inBossType)
    {
        if (mMonsterSettings != null && mCurrTrackData != null)
        {
            for (int i=0; i < mMonsterSettings.Length; i++)
            {
                if (mMonsterSettings[i].Theme == mCurrTrackData._Theme &&
                    mMonsterSettings[i].DifficultyMode == mCurrentSettings._DifficultyMode &&
                    mMonsterSettings[i].BossType == inBossType)
                {
                    return mMonsterSettings[i];
                }
            }
        }

        return null;
    }

    public void CacheMonster(CycleMonsterType inBossType)
    {
        mCurrMonsterSettings = GetCurrMonsterSettings(inBossType);
        if (mCurrMonsterSettings != null)
        {
            if (mCurrMonsterSettings.MonsterGeometry != null && mCurrMonsterSettings.MonsterGeometry.Length > 0)
            {
                string[] urlData = mCurrMonsterSettings.MonsterGeometry.Split('/');
                UtDebug.Log("monster loading URL:" + urlData[0] + "/" + urlData[1]);

                if (inBossType == CycleMonsterType.BIG_BOSS)
                {
                    RsResourceManager.LoadAssetFromBundle(urlData[0] + "/" + urlData[1], urlData[2], BossCachedEventHandler, typeof(GameObject));
                }
                else
                {
                    RsResourceManager.LoadAssetFromBundle(urlData[0] + "/" + urlData[1], urlData[2], MonsterCachedEventHandler, typeof(GameObject));
                }
            }
        }
    }

    public void MonsterCachedEventHandler(string inURL, RsResourceLoadEvent inEvent,
                                          float inProgress, object inObject)
    {
        switch (inEvent)
        {
            case RsResourceLoadEvent.COMPLETE:
                {
                    mCachedMonster = (GameObject)Instantiate((GameObject)inObject);
                    mCachedMonster.SetActive(false);
                    break;
                }
            case RsResourceLoadEvent.ERROR:
                {
                    Debug.LogError("Monster asset loading failed");
                }
                break;
        }
    }
    public void BossCachedEventHandler(string inURL, RsResourceLoadEvent inEvent,
                                       float inProgress, object inObject)
    {
        switch (inEvent)
        {
            case RsResourceLoadEvent.COMPLETE:
                {
                    mCachedBigBoss = (GameObject)Instantiate((GameObject)inObject);
                    mCachedBigBoss.SetActive(false);
                    break;
                }
            case RsResourceLoadEvent.ERROR:
                {
                    Debug.LogError("Monster asset loading failed");
                }
                break;
        }
    }

    public void UnLoadMonsterBundles(CycleMonsterType inBossType)
    {
        UtDebug.Log("UnLoadMonsterBundles ********* " + inBossType);
        mCurrMonsterSettings = GetCurrMonsterSettings(inBossType);
        if (mCurrMonsterSettings != null)
        {
            if (mCurrMonsterSettings.MonsterGeometry != null && mCurrMonsterSettings.MonsterGeometry.Length > 0)
            {
                string[] urlData = mCurrMonsterSettings.MonsterGeometry.Split('/');
                RsResourceManager.Unload(urlData[0] + "/" + urlData[1]);
            }
        }
    }

    public void LoadMonsterDynamic(CycleMonsterType inBossType)
    {
        // Until its cached instance has loaded, the monster is loaded as without the cache.
        if (_CacheMonsterInstances && (inBossType == CycleMonsterType.BIG_BOSS ? mCachedBigBoss : mCachedMonster) != null)
        {
            mCurrMonsterSettings = GetCurrMonsterSettings(inBossType);

            if (inBossType == CycleMonsterType.BIG_BOSS)
            {
                mDynamicLoadedMonster = (GameObject)Instantiate(mCachedBigBoss);
            }
            else
            {
                mDynamicLoadedMonster = (GameObject)Instantiate(mCachedMonster);
            }

            mDynamicLoadedMonster.SetActive(true);
        }
        else
        {
            mCurrMonsterSettings = GetCurrMonsterSettings(inBossType);
            if (mCurrMonsterSettings != null)
            {
                if (mCurrMonsterSettings.MonsterGeometry != null && mCurrMonsterSettings.MonsterGeometry.Length > 0)
                {
                    SetState(CycleGameState.BOSS_LOADING);
                    //separate url and file name with monstergeometry attribute in the xml as pattern url/filename
                    string[] urlData = mCurrMonsterSettings.MonsterGeometry.Split('/');
                    UtDebug.Log("monster loading URL:" + urlData[0] + "/" + urlData[1]);
                    RsResourceManager.LoadAssetFromBundle(urlData[0] + "/" + urlData[1], urlData[2], MonsterDownloadEventHandler, typeof(GameObject));
                }
            }
            else
            {
                ProcessLevelUp();//if no proper monster data available , get the player to move forward
                UtDebug.LogError("In LoadMonsterDynamic(), mCurrMonsterSettings:" + mCurrMonsterSettings + " boss type:" + inBossType);
            }
        }

    }


    public void MonsterDownloadEventHandler(string inURL, RsResourceLoadEvent inEvent,
                                            float inProgress, object inObject)
    {
        switch (inEvent)
        {
            case RsResourceLoadEvent.COMPLETE:
                {
                    mDynamicLoadedMonster = (GameObject)Instantiate((GameObject)inObject);
                    mDynamicLoadedMonster.SetActive(true);
                    break;
                }
            case RsResourceLoadEvent.ERROR:
                {
                    ProcessLevelUp();//if no proper monster data available , get the player to move forward
                    Debug.LogError("Monster asset loading failed");
                }
                break;
        }
    }

    bool IsBigBossInRapidFireMode()
    {
        if (mMonster != null && mMonster.getCurrentAction() == CycleMonsterActions.RAPID_FIRE)
        {
            if (mMonster._State != CycleMonsterState.MOVE_TARGET)
            {
                return true;
            }
        }

        return false;
    }

    void SetState(CycleGameState inState)
    {
        if (mState != CycleGameState.DEAD && mState != CycleGameState.DEATH_SPIN)
        {
            mPrevState = mState;
        }

        mState = inState;
    }

    public override void PauseGame(bool t)
    {
        base.PauseGame(t);

        if (mPlayMode != CycleGamePlayMode.NORMAL)
        {
            if (mState == CycleGameState.CONTENT_NORMAL || mState == CycleGameState.DEATH_SPIN || mState == CycleGameState.DEAD)
            {
                if (mMonster != null)
                {
                    mMonster.HideAnsTextsOnAllArms(_Paused);
                }
            }

        }
    }
    // This funtion is basically used to show on Reward message at login time
    public string GiveRegistrationBonus()
    {
        string bonusmessage = null;
        bool reg = false;
        if (UserInfo.pInstance != null && PlayerPrefs.GetInt(UserInfo.pInstance.UserID + "REG_BONUS") != 1)
        {
            PlayerPrefs.SetInt(UserInfo.pInstance.UserID + "REG_BONUS", 1);
            RegisterMsg bonusMessages = MonetizationData.GetMonetizationRegisterMessage();
            if (bonusMessages != null && bonusMessages.rewardlist != null && bonusMessages.rewardlist.Length > 0)
            {
                bonusmessage = _RegMsgBonusGeneric.GetLocalizedString() + "\n\n";
                for (int i = 0; i < bonusMessages.rewardlist.Length; i++)
                {
                    switch (bonusMessages.rewardlist[i].rewardItem)
                    {
                        case "credits":
                            //award coins
                            int coins = PlayerPrefs.GetInt(UserInfo.pInstance.UserID + "Coins") + bonusMessages.rewardlist[i].amount;
                            PlayerPrefs.SetInt(UserInfo.pInstance.UserID + "Coins", coins);
                            bonusmessage += _TxtCredits.GetLocalizedString() + bonusMessages.rewardlist[i].amount + "\n";
                            reg = true;
                            break;
                        case "shots":
                            if (!_CycleController.IsWeaponModeUnlocked(bonusMessages.rewardlist[i].rewardItemId))
                            {
                                CycleWeaponModeUnlockData data = _CycleController.GetWeaponModeData(bonusMessages.rewardlist[i].rewardItemId);
                                _CycleController.UnlockWeaponMode(bonusMessages.rewardlist[i].rewardItemId);
                                bonusmessage += StringTable.GetStringData(data._ShotNameID, data._ShotName) + "\n";
                                reg = true;
                            }
                            break;
                        case "weapons":
                            break;
                    }
                }
            }

        }
        if (reg)
        {
            return bonusmessage;
        }
        return null;
    }

    public Texture GetWeaponRelatedThemeIcon(int weaponID)
    {
        foreach (CycleThemeData data in _TrackPieceData)
        {
            if (data._WeaponID == weaponID)
            {
                return data._Icon;
            }
        }
        return null;
    }
    public int GetWeaponRelatedThemeId(int weaponID)
    {
        foreach (CycleThemeData data in _TrackPieceData)
        {
            if (data._WeaponID == weaponID)
            {
                return data._InventoryID;
            }
        }
        return -1;
    }

    public void OnTouch()
    {
    }

    public void OnFingerUp(int inFingerID, Vector2 inVecPosition)
    {
    }

    public void OnTap(int inFingerId, Vector2 inVecPosition)
    {
    }

    public void OnFlick(int inFingerID, Vector2 inVecPosition, Vector2 inDeltaPos, int inDirection, int inMagnitude)
    {
    }

    public void OnZoom(bool inZoomIn, float inDist)
    {
    }

    public void OnRotate(bool inRight)
    {
    }

    public void OnDragStart(Vector2 inPosition, int inFingerID)
    {
    }

    public void OnDragEnd(Vector2 inPosition, int inFingerID)
    {
    }

    public void OnDrag(Vector2 inNewPosition, Vector2 inOldPosition, int inFingerID)
    {
    }

    public void OnGesture(string inGesture)
    {
    }

    public void SkipTutorial()
    {
        FinishTutotial();
        if (mCycleHUD != null)
        {
            _CheckSkipButtonState = false;
            mCycleHUD.ShowTutorialSkip(false);
        }
    }

    public void CheckMultiLogin(GameObject callbackObject)
    {
        mCheckValidTokenMsgObject = callbackObject;
        WsWebService.IsValidApiToken_V2(InvalidTokenEventHandler, null);
    }

    public void LogInAgain()
    {
        WsWebService.LoginParent(LoginManager.pInstance.pUserName, LoginManager.pInstance.pPassword, String.Empty, UiLogIn.pLocale, InvalidTokenEventHandler, null);
    }

    public void InvalidTokenEventHandler(WsServiceType inType, WsServiceEvent inEvent, float inProgress, System.Object inObject, System.Object inUserData)
    {
        if (inType == WsServiceType.IS_VALID_API_TOKEN_V2)
        {
            switch (inEvent)
            {
                case WsServiceEvent.COMPLETE:
                    {
                        ApiTokenStatus status = (ApiTokenStatus)inObject;
                        UtDebug.Log("==============VALIDATE_TOKEN : status = " + status);
                        if (status == ApiTokenStatus.VALID)
                        {
                            if (mCheckValidTokenMsgObject != null)
                            {
                                mCheckValidTokenMsgObject.SendMessage("ReLoginStatus", true, SendMessageOptions.DontRequireReceiver);//no need to re-login
                            }
                        }
                        else
                        {
                            LogInAgain();
                        }
                    }
                    break;

                case WsServiceEvent.ERROR:
                    UtDebug.LogError("WEB SERVICE CALL IsValidApiToken_V2 FAILED!!!");
                    if (mCheckValidTokenMsgObject != null)
                    {
                        mCheckValidTokenMsgObject.SendMessage("ReLoginStatus", false, SendMessageOptions.DontRequireReceiver);
                    }
                    break;
            }
        }
        else if (inType == WsServiceType.LOGIN_PARENT)
        {
            switch (inEvent)
            {
                case WsServiceEvent.COMPLETE:
                    {
                        LoginManager.pInstance.pParentInfo = (ParentLoginInfo)inObject;
                        if (LoginManager.pInstance.pParentInfo != null)
                        {
                            UiLogIn.pParentAPIKey = LoginManager.pInstance.pParentInfo.ApiToken;
                            if (LoginManager.pInstance.pParentInfo.LoginStatus == MembershipUserStatus.Success)
                            {
                                UtDebug.Log("*********   PARETNT LOGIN : successful");
                                WsWebService.LoginChild(LoginManager.pInstance.pParentInfo.ApiToken, UiLogIn.pCurrentChildData._Info.UserID, UiLogIn.pLocale, InvalidTokenEventHandler, null);
                            }
                            else if (mCheckValidTokenMsgObject != null)
                            {
                                mCheckValidTokenMsgObject.SendMessage("ReLoginStatus", false, SendMessageOptions.DontRequireReceiver);// ReLogin Failed
                            }
                        }
                        else
                        {
                            UtDebug.LogError("WEB SERVICE CALL LoginParent FAILED!!!");
                            if (mCheckValidTokenMsgObject != null)
                            {
                                mCheckValidTokenMsgObject.SendMessage("ReLoginStatus", false, SendMessageOptions.DontRequireReceiver);// ReLogin Failed
                            }
                        }
                    }
                    break;
                case WsServiceEvent.ERROR:
                    UtDebug.LogError("WEB SERVICE CALL LoginParent FAILED!!!");
                    if (mCheckValidTokenMsgObject != null)
                    {
                        mCheckValidTokenMsgObject.SendMessage("ReLoginStatus", false, SendMessageOptions.DontRequireReceiver);// ReLogin Failed
                    }
                    break;
            }
        }
        else if (inType == WsServiceType.LOGIN_UI_CHILD)
        {
            switch (inEvent)
            {
                case WsServiceEvent.COMPLETE:
                    {
                        if (inObject != null)
                        {
                            string sToken = (string)inObject;
                            if (sToken != string.Empty)
                            {
                                UtDebug.Log("*********   CHILD LOGIN : successful");
                                ProductConfig.pToken = sToken;
                                WsWebService.SetToken(sToken);
                                WsWebService.GetUserInfoByApiToken(UserInfo.WsGetEventHandler, null);
                                if (mCheckValidTokenMsgObject != null)
                                {
                                    mCheckValidTokenMsgObject.SendMessage("ReLoginStatus", true, SendMessageOptions.DontRequireReceiver);// ReLogin Success
                                }
                            }
                            else
                            {
                                UtDebug.LogError("WEB SERVICE CALL LoginChild reture empty!!!");
                                if (mCheckValidTokenMsgObject != null)
                                {
                                    mCheckValidTokenMsgObject.SendMessage("ReLoginStatus", false, SendMessageOptions.DontRequireReceiver);// ReLogin Failed
                                }
                            }
                        }
                        else
                        {
                            UtDebug.LogError("WEB SERVICE CALL LoginChild reture NULL!!!");
                            if (mCheckValidTokenMsgObject != null)
                            {
                                mCheckValidTokenMsgObject.SendMessage("ReLoginStatus", false, SendMessageOptions.DontRequireReceiver);// ReLogin Failed
                            }
                        }
                    }
                    break;
                case WsServiceEvent.ERROR:
                    UtDebug.LogError("WEB SERVICE CALL LoginChild FAILED!!!");
                    if (mCheckValidTokenMsgObject != null)
                    {
                        mCheckValidTokenMsgObject.SendMessage("ReLoginStatus", false, SendMessageOptions.DontRequireReceiver);// ReLogin Failed
                    }
                    break;
            }
        }
    }

    void OnDestroy()
    {
        GameSettings.pInstance.pUserAchievement = null;
        GameSettings.pInstance.DestroyUserAchieveMents();

        // release references held by this manager
        _HUDObject = null;
        _TutorialStages = null;
        _TrackPieceData = null;
        _CycleDeath = null;
        _TrackStart = null;
        _ContentSettings = null;
        _CycleInventoryObj = null;
        _BigBossEndDBPrefab = null;
        mCycleHUD = null;
        _UiBigBossEndDB = null;
        _UiSocial=null;
        _UiEndGameDB = null;
        _UiUnlocked = null;
        _UiHighScoresOffline = null;
        _UiEndMonsterDB = null;
        _UiTutorialDB = null;
        _LessonMenu = null;
        mLessonMenuUI = null;
        _GameMusic = null;
        _MenuMusic = null;
        _DeathSound = null;
        _CycleGoSound = null;
        _GameOverSound = null;

        mUnlockedTrackList.Clear();
        mLockedTrackList.Clear();
    }
}
