using UnityEngine;
using System.Collections.Generic;
using System.Collections;

/**
 * @brief: UI class for in-app purchasing.
 * 		   In-app purchasing allows players to buy items within the app.
 * 
 */
public class UiIAP : UiInterface
{
    enum IAP
    {
        NOADS = 0,
        BUYTIER1 = 1,
        BUYTIER2 = 2,
        BUYTIER3 = 3,
        BUYTIER4 = 4,
        BUYTIER5 = 5,
        BUYTIER6 = 6
    }

    enum Tabs
    {
        GEMS = 0,
        CHARACTERS = 1,
        RIDES = 2,
        THEMES = 3,
        CONTENT = 4,
        NONE = 5
    }

    // object that is notified with "OnIAPClosed" when this ui is closed
    public GameObject _MessageObject;

    public LocaleString _FreeCoins = new LocaleString("Free Coins");
    public LocaleString _TxtActivate = new LocaleString("Activate");
    public LocaleString _TxtActive = new LocaleString("Active");
    public LocaleString _TxtUnlock = new LocaleString("Unlock");
    public LocaleString _TxtConnectionError = new LocaleString("Couldn't connect to server");
    public string _Currency = "$";
    public LocaleString _TxtGems = new LocaleString("Gems");
    public LocaleString _TxtConfirmUnlock = new LocaleString("Are you sure you want to unlock {0}");
    public LocaleString _TxtMsgUnlocked = new LocaleString("Congratulation! You have unlocked {0}");
    public LocaleString _TxtMsgNeedGems = new LocaleString("You dont have enough gems to unlock {0}. Buy Gems from Gems store!");
    public LocaleString _TxtPurchased = new LocaleString("Purchased");
    public int _DefaultGoldItem = 3;

    public LocaleString _ConnectingMsg = new LocaleString("Connecting to server...");
    public bool pIsProductRequestDone = false;
    public GoldItem[] _GoldItems;
    public StoreItem _UnlockAllChapters;
    public string _IconsBundleName = "RS_DATA/StoreIcons.unity3d";

    private Tabs mSelectedTab = Tabs.NONE;
    private string[] mIAPStrings;

    // product ID to store price lookup
    public static Hashtable mIAPList;

    // store all tabs that have different categories
    // individual tabs have a compete list of its items
    // gems list would have the list for all gems
    // character list has all characters and so on
    private SlideStoreData[][] mTabsList = new SlideStoreData[5][];

    // first tab to be shown on the store. It is also practically the default and is used to initialize UI properly
    private Tabs mFirstTab = Tabs.NONE;

    // store all the icons in array of same index
    private Texture[][] mItemTextures = new Texture[5][];

    private UiItem mBtnClose;
    private UiItem mTxtHeader;
    private UiItem mTxtItemCost;
    private UiItem mTxtDescription;

    // store buttons on ui ref here
    private UiToggleButton mTabGems;
    private UiToggleButton mTabCharacters;
    private UiToggleButton mTabRides;
    private UiToggleButton mTabThemes;
    private UiToggleButton mTabContent;
    private UiToggleButton[] mOrderedTabs;

    // Coin counter
    private UiItem mTxtGemCounter;

    // big Item image
    private UiItem mAniPreviewIcon;
    private UiItem mBtnBuy;

    // display this while waiting for the store
    private UiItem mLoadingGears;
    private UiItem mBtnMoreGames;

    private UiItem mAniCurrency;

    // store list of all items added
    private UiItem[] mAddedItems = null;

    private UiIAPMenu mIAPMenu;

    // IAP values
    private string[] mGemsPrice;
    private string[] mGemsDefaultPrice;

    private UiItem mTemplate;
    private UiItem mPrevSelected;
    private bool mDefaultTabSelected = false;
    // store whether vo already been played once or not - used on all buy buttons
    private bool mBuyTapVOPlayed = false;
    public AudioClip _BuyTapVO;

    // tweakable values 
    public CategoryOrder[] _CategoryOrderList;
    public GemsData[] _GemsDataList;
    public CharacterData[] _CharacterDataList;
    public RiderData[] _RiderDataList;
    public ThemeData[] _ThemeDataList;
    public ContentData[] _ContentDataList;

    // stores index of tabs that needs to be shown first
    private Tabs[] mTabsOrder;

    // texture shown until the icons are loaded
    public Texture _LoadingGears;

    private string mPurchaseID;

    private static UiIAP mInstance = null;

    private bool shownIABNotSupportedMsg = false;
    public static bool pIsProductListReceived = false;

    public static UiIAP pInstance
    {
        get { return mInstance; }
    }

    public override void Initialize()
    {
        base.Initialize();
        // store some references of controls from ui
        mBtnClose = FindItem("BtnClose");
        mTxtHeader = FindItem("TxtItemName");
        mTxtItemCost = FindItem("TxtItemCost");
        mTxtDescription = FindItem("TxtItemDescription");

        mTabGems = (UiToggleButton)FindItem("BtnTabGems");
        mTabCharacters = (UiToggleButton)FindItem("BtnTabCharacters");
        mTabRides = (UiToggleButton)FindItem("BtnTabRides");
        mTabThemes = (UiToggleButton)FindItem("BtnTabThemes");
        mTabContent = (UiToggleButton)FindItem("BtnTabContent");
        mTxtGemCounter = FindItem("TxtGemConter");
        mAniPreviewIcon = FindItem("AniItemPic");
        mTemplate = FindItem("TemplateItem");
        mBtnMoreGames = FindItem("BtnMoreGames");
        mBtnBuy = FindItem("BtnBuy");
        mLoadingGears = FindItem("AniLoading");
        mAniCurrency = FindItem("AniCurrency");

        mOrderedTabs = new UiToggleButton[] { mTabGems, mTabCharacters, mTabRides, mTabThemes, mTabContent };
        mIAPMenu = GetComponent<UiIAPMenu>();
    }

    public override void Awake()
    {
        base.Awake();
        mInstance = this;
    }

    public void OnEnable()
    {
        UpdateGemCounter();
        AdManager.pInstance.ShowAd(AdEventType.OnIAPWindowOpened, AdOption.Interstitial);
    }

    public override void Start()
    {
        base.Start();

        // fill levels data from bundles
        GetStoreDataList();

        if (mIAPList == null)
            mIAPList = new Hashtable();

        IAPManager.pInstance.AddToMsglist(gameObject);


        // This is set true before the billing check, so the product request counts as done whether
        // or not billing is supported.
        pIsProductRequestDone = true;
        if (IAPInfo.pInstance != null && IAPInfo.pInstance.pIsBillingSupported)
        {
            pIsProductRequestDone = true;

        }
        else if (IAPInfo.pInstance.pIsBillingEventTriggered && !shownIABNotSupportedMsg)
        {
            IAPInfo.pInstance.ShowIAPPurchaseGenericDB(IAPInfo.pInstance._IABNotSupportedMsg.GetLocalizedString(),
                         "OnIABNotSupported", gameObject);
            shownIABNotSupportedMsg = true;
        }
        // load the icons bundle, textures are applied when it completes
        RsResourceManager.Load(_IconsBundleName, StoreAssetLoaded);

        UpdateGemCounter();
        ClearDescription();
    }
    void OnIABNotSupported()
    {
        IAPInfo.pInstance.OnIAPDBClose();
        SetExclusive(null);
    }

    public override void Update()
    {
        base.Update();

        // just do it once to avoid multiple callback of productID from store
        // that can create some strange behaviour. like sorting items again
        if (!mDefaultTabSelected)
        {
            GetItemsLockInfo();
            SetTabsPosition();

            // select category of item to show
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                ProcessClicked(mOrderedTabs[2]);
                ProcessHoverExit(mOrderedTabs[2]);
            }
            else
            {
                // The hover exit right after the click resets the hover look that the synthetic
                // click leaves on the tab.
                ProcessClicked(mOrderedTabs[(int)mFirstTab]);
                ProcessHoverExit(mOrderedTabs[(int)mFirstTab]);
            }

            // avoid multiple processing
            mDefaultTabSelected = true;
            // Reading the flag here, after the default-tab clicks, lets those first clicks play
            // the voice-over once when it has not been stored yet.
            mBuyTapVOPlayed = bool.Parse(PlayerPrefs.GetString("BUY_TAP_VO", "false"));
        }

        // Billing support can be reported after Start, so this check is repeated every frame until
        // the message has been shown once.
        if (!shownIABNotSupportedMsg && IAPInfo.pInstance.pIsBillingEventTriggered && !IAPInfo.pInstance.pIsBillingSupported)
        {
            IAPInfo.pInstance.ShowIAPPurchaseGenericDB(IAPInfo.pInstance._IABNotSupportedMsg.GetLocalizedString(),
                         "OnIABNotSupported", gameObject);
            shownIABNotSupportedMsg = true;
        }

    }

    /** 
     * @brief: to initialize items on tabs to show to player which is purchasable/unlockable
     *		  and set position and colors
     */
    public void GetItemsLockInfo()
    {
        // store which one has to come on which position
        mTabsOrder = new Tabs[mTabsList.Length];

        // Each category's position is 1-based. A category with position p is stored at
        // mTabsOrder[p - 1], so position 1 maps to index 0. The positions must form a permutation
        // of 1..mTabsList.Length, or an entry is left as GEMS or the index goes out of range.
        for (int tabIndex = 0; tabIndex < mTabsList.Length; tabIndex++)
        {
            // decrement value, because it starts with 1 in case of array
            int pos = _CategoryOrderList[tabIndex].position - 1;
            mTabsOrder[pos] = (Tabs)tabIndex;

            // This loop walks mTabsList[pos] and not mTabsList[tabIndex]. So every tab is visited
            // once only when the positions form a permutation. With an identity order the two
            // indices are the same.
            for (int i = 0; i < mTabsList[pos].Length; i++)
            {
                // by default each item set as unlocked = false from editor field
                // we check offline only
                mTabsList[pos][i].itemUnlocked = CommonInventoryDataOffline.pInstance.IsItemPurchased(mTabsList[pos][i].itemId.ToString());

                // an item found in the offline inventory is unlocked too
                if (CommonInventoryDataOffline.pInstance.FindItem(mTabsList[pos][i].itemId) != null)
                {
                    mTabsList[pos][i].itemUnlocked = true;
                }
            }

            // sorting of gems not needed as there are only pack of gems to buy.
            // but all others has unlocked or locked items
            // We dont want to show unlocked items on top
            if (pos != 0)
                SortItemsInTab(pos, false);

            // if gems are there on store, it must be selected and its just for controlling settings and 
            // maintenance of structure between ui and local functions
            // so dont remove it
            if (pos == 0)
                mFirstTab = (Tabs)tabIndex;

        }

        // items may have been reordered, so refresh the textures
        SetTabTextures();
    }

    public void StoreAssetLoaded(string inURL, RsResourceLoadEvent inEvent, float inProgress, object inFile)
    {

        switch (inEvent)
        {
            case RsResourceLoadEvent.COMPLETE:
                {
                    SetTabTextures();
                    break;
                }
            case RsResourceLoadEvent.ERROR:
                {
                    break;
                }
        }

    }

    public void GetProductPriceList()
    {
        mIAPStrings = new string[_GemsDataList.Length];
        for (int i = 0; i < _GemsDataList.Length; i++)
            mIAPStrings[i] = _GemsDataList[i].productID;



        if (!pIsProductListReceived)
            ShowLoadingGears(true);
        else
        {
            RestoreGemItemPrice();
            pIsProductRequestDone = true;
        }

    }

    public void GetStoreDataList()
    {
        _CategoryOrderList = PSSlideStoreData.pSlideStoreSettings.categoryOrderList;
        _GemsDataList = PSSlideStoreData.pSlideStoreSettings.gemsDataList;
        _CharacterDataList = PSSlideStoreData.pSlideStoreSettings.characterDataList;
        _RiderDataList = PSSlideStoreData.pSlideStoreSettings.riderDataList;
        _ThemeDataList = PSSlideStoreData.pSlideStoreSettings.themeDataList;
        _ContentDataList = PSSlideStoreData.pSlideStoreSettings.contentDataList;

        mTabsList[0] = PSSlideStoreData.pSlideStoreSettings.gemsDataList;

        // Each non-gem list is built in two passes. The first counts the items with a non-zero
        // price so the array can be sized exactly, and the second copies them in their original
        // order. Items with a price of 0 never appear in the store.
        int count = 0;
        for (int i = 0; i < _CharacterDataList.Length; i++)
        {
            if (_CharacterDataList[i].price != 0)
                count++;
        }

        CharacterData[] charList = new CharacterData[count];
        count = 0;
        for (int i = 0; i < _CharacterDataList.Length; i++)
        {
            if (_CharacterDataList[i].price != 0)
            {
                charList[count] = _CharacterDataList[i];
                count++;
            }
        }

        mTabsList[1] = charList;

        count = 0;
        for (int i = 0; i < _RiderDataList.Length; i++)
        {
            if (_RiderDataList[i].price != 0)
                count++;
        }

        RiderData[] riderList = new RiderData[count];
        count = 0;
        for (int i = 0; i < _RiderDataList.Length; i++)
        {
            if (_RiderDataList[i].price != 0)
            {
                riderList[count] = _RiderDataList[i];
                count++;
            }
        }

        mTabsList[2] = riderList;

        count = 0;
        for (int i = 0; i < _ThemeDataList.Length; i++)
        {
            if (_ThemeDataList[i].price != 0)
                count++;
        }

        ThemeData[] themeList = new ThemeData[count];
        count = 0;
        for (int i = 0; i < _ThemeDataList.Length; i++)
        {
            if (_ThemeDataList[i].price != 0)
            {
                themeList[count] = _ThemeDataList[i];
                count++;
            }
        }

        mTabsList[3] = themeList;

        count = 0;
        for (int i = 0; i < _ContentDataList.Length; i++)
        {
            if (_ContentDataList[i].price != 0)
                count++;
        }

        ContentData[] contentList = new ContentData[count];
        count = 0;
        for (int i = 0; i < _ContentDataList.Length; i++)
        {
            if (_ContentDataList[i].price != 0)
            {
                contentList[count] = _ContentDataList[i];
                count++;
            }
        }

        mTabsList[4] = contentList;


        mGemsPrice = new string[_GemsDataList.Length];
        mGemsDefaultPrice = new string[_GemsDataList.Length];

        // put prices related data
        for (int i = 0; i < mGemsPrice.Length; i++)
        {
            // The configured price is turned into a string and used as the fallback until the
            // store returns a localized price. For example, a price of 0.99 becomes "0.99".
            mGemsDefaultPrice[i] = "" + _GemsDataList[i].price;
            mGemsPrice[i] = mGemsDefaultPrice[i];
        }

        // prepare textures with loading textures
        for (int i = 0; i < _CategoryOrderList.Length; i++)
        {
            mItemTextures[i] = new Texture[mTabsList[i].Length];

            for (int j = 0; j < mTabsList[i].Length; j++)
            {
                mItemTextures[i][j] = _LoadingGears;
            }
        }
    }

    /**
     * @brief: to set the textures to images which came at different times
     */
    public void SetTabTextures()
    {

        for (int tabIndex = 0; tabIndex < mTabsList.Length; tabIndex++)
        {
            for (int i = 0; i < mTabsList[tabIndex].Length; i++)
            {
                // Textures are reloaded by index for every tab. After any sort, this has to run
                // again so that each icon matches its item.
                mItemTextures[tabIndex][i] = (Texture)RsResourceManager.LoadAssetFromBundle(_IconsBundleName + "/" + mTabsList[tabIndex][i].iconName);

                // Only the visible tab has widgets in mAddedItems. For that tab, the widget count
                // equals the tab length, because the list was built from the same array.
                if (tabIndex == (int)mSelectedTab)
                {
                    // Set texture for item in inventory list
                    mAddedItems[i].FindChildItem("AniIcon").SetTexture(mItemTextures[tabIndex][i]);

                    int selectedItemIndex = mIAPMenu.GetSelectedItemIndex();

                    if (i == selectedItemIndex)
                    {
                        mAniPreviewIcon.SetTexture(mItemTextures[tabIndex][i]);

                    }
                    else if (selectedItemIndex == -1)
                    {
                        // nothing selected, show the first item
                        mAniPreviewIcon.SetTexture(mItemTextures[tabIndex][0]);
                    }
                }
            }
        }
    }

    public void SetTabsPosition()
    {
        // offset of first tab - difference of pos(x,y) and pivot
        float startX = mOrderedTabs[0].GetAnchorOffset().x;

        // difference between next expected tab and first tab by default
        float diffX = mOrderedTabs[1].GetAnchorOffset().x - mOrderedTabs[0].GetAnchorOffset().x;

        UiToggleButton temp;

        for (int i = 0; i < mOrderedTabs.Length; i++)
        {
            // mTabsOrder[i] gives the category for slot i, which also indexes mOrderedTabs because
            // both follow the Tabs enum order.
            temp = mOrderedTabs[(int)mTabsOrder[i]];
            temp.SetPosition(startX, temp.GetAnchorOffset().y);
            startX = startX + diffX;
        }
    }
    public override void ProcessClicked(UiItem item)
    {
        base.ProcessClicked(item);
        if (item == mBtnClose)
        {
            // remove from message list when closing UiIAP
            IAPManager.pInstance.RemoveFromMsglist(gameObject);

            if (_MessageObject != null)
            {
                _MessageObject.SendMessage("OnIAPClosed", null, SendMessageOptions.DontRequireReceiver);
            }
            Destroy(gameObject);
        }
        else if (item == mTabRides)
        {
            SelectRidesTab();
        }
        else if (item == mTabGems)
        {
            SelectGemsTab();
        }
        else if (item == mTabCharacters)
        {
            SelectCharactersTab();
        }
        else if (item == mTabThemes)
        {
            SelectThemesTab();
        }
        else if (item == mTabContent)
        {
            SelectContentTab();
        }
        else if (item == mBtnBuy)
        {
            // If the offline or connection-error dialog is shown, nothing is bought or unlocked.
            if (PairDataPlayerPrefs.ShowOfflineOrConnectionErrorDB(null))
                return;

            // Gems are bought through the platform store. All other tabs spend gems after a
            // confirmation.
            if (mSelectedTab == Tabs.GEMS)
            {
                BuyProduct();

            }
            else
            {
                PromptUnlock();
            }
        }
        else if (item == mBtnMoreGames)
        {
        }

        // because it cant be played on startup, so after first select of our tab - gems, play it
        if (mDefaultTabSelected && !mBuyTapVOPlayed)
        {
            PlayerPrefs.SetString("BUY_TAP_VO", "true");
            mBuyTapVOPlayed = true;
            SnChannel.Play(_BuyTapVO, "VO_Pool", true);
        }
    }

    private void SelectGemsTab()
    {
        // Re-selecting the current tab only refreshes the highlight and does not rebuild the list,
        // so the selection is kept.
        if (mSelectedTab != Tabs.GEMS)
        {
            mSelectedTab = Tabs.GEMS;

            AddGemsItems();
        }

        HighlightTab();
    }
    private void SelectCharactersTab()
    {
        if (mSelectedTab != Tabs.CHARACTERS)
        {
            mSelectedTab = Tabs.CHARACTERS;

            AddCharacterItems();
        }
        HighlightTab();
    }

    private void SelectRidesTab()
    {
        if (mSelectedTab != Tabs.RIDES)
        {
            mSelectedTab = Tabs.RIDES;

            AddRideItems();
        }
        HighlightTab();
    }

    private void SelectThemesTab()
    {
        if (mSelectedTab != Tabs.THEMES)
        {
            mSelectedTab = Tabs.THEMES;

            AddThemeItems();
        }
        HighlightTab();
    }

    private void SelectContentTab()
    {
        if (mSelectedTab != Tabs.CONTENT)
        {
            mSelectedTab = Tabs.CONTENT;

            AddContentItems();
        }
        HighlightTab();
    }

    /**
     * @brief: set button position of tab to up state
     */
    private void HighlightTab()
    {
        // SetStateUp(true) draws a tab as not pressed, so only the selected tab gets false.
        mTabGems.SetStateUp(mSelectedTab != Tabs.GEMS);
        mTabCharacters.SetStateUp(mSelectedTab != Tabs.CHARACTERS);
        mTabRides.SetStateUp(mSelectedTab != Tabs.RIDES);
        mTabThemes.SetStateUp(mSelectedTab != Tabs.THEMES);
        mTabContent.SetStateUp(mSelectedTab != Tabs.CONTENT);
    }

    /**
     * @brief : how to sort items and on demand can be forced to sort all items
     * 		   Default : When nothing is selected, all items of the tab are sorted so unlocked items go to the bottom
     * 		   Otherwise only the selected item is moved to the end
     * 		   For Force: all items of the tab are sorted
     */
    private void SortItemsInTab(int index, bool forceAll)
    {
        int length = mTabsList[index].Length;
        int selectedItemIndex = mIAPMenu.GetSelectedItemIndex();

        // With no selection, or when forced, a stable partition keeps the locked items in their
        // order at the front. The unlocked items are filled from the end, so their order is
        // reversed. For example, L1 U1 L2 U2 becomes L1 L2 U2 U1.
        if (forceAll || selectedItemIndex == -1)
        {
            int count = 0;
            int beginning = length - 1;
            SlideStoreData[] tempArray = new SlideStoreData[length];

            for (int i = 0; i < length; i++)
            {
                // put all purchased items at the end of tempArray
                // filling it bottom to top
                if (mTabsList[index][i].itemUnlocked)
                {
                    tempArray[beginning] = mTabsList[index][i];
                    beginning--;
                }
                else
                {
                    tempArray[count] = mTabsList[index][i];
                    count++;
                }
            }

            // if something has been sorted, apply on structure
            if (count > 0)
            {
                for (int i = 0; i < length; i++)
                {
                    mTabsList[index][i] = tempArray[i];
                }
            }
        }
        // sorting just those are selected
        else
        {
            bool somethingPurchased = false;
            // With a selection, only the selected item moves to the end and the items after it
            // shift up one place. For example, with C selected, A B C D E becomes A B D E C.
            SlideStoreData temp = mTabsList[index][selectedItemIndex];

            // readjust items from selected index to last -1 index
            // because last item is what we are going to put
            for (int i = selectedItemIndex; i < (length - 1); i++)
            {
                mTabsList[index][i] = mTabsList[index][i + 1];
                somethingPurchased = true;
            }

            // only apply changes if something is sorted
            if (somethingPurchased)
                mTabsList[index][length - 1] = temp;
        }
    }

    /**
     * @brief: to add gem products to the list
     */
    private void AddGemsItems()
    {
        mIAPMenu.ClearItems();
        ClearDescription();

        int length = mTabsList[0].Length;
        mAddedItems = new UiItem[length];

        for (int i = 0; i < length; i++)
        {
            UiItem itemToAdd = DuplicateItem(mTemplate);
            mAddedItems[i] = itemToAdd;
            itemToAdd.SetVisibility(true);

            // set texture data
            itemToAdd.FindChildItem("AniIcon").SetTexture(mItemTextures[0][i]);
            // set text data
            itemToAdd.FindChildItem("TxtHeader").SetText(mTabsList[0][i].itemName);
            itemToAdd.FindChildItem("AniIconGems").SetVisibility(false);

            // An empty store price falls back to the configured default, so the cost label never
            // shows just the currency symbol.
            if (mGemsPrice[i] != string.Empty)
                itemToAdd.FindChildItem("TxtCost").SetText(GameSettings.pInstance._Currency + " " + mGemsPrice[i]);
            else
                itemToAdd.FindChildItem("TxtCost").SetText(GameSettings.pInstance._Currency + " " + mGemsDefaultPrice[i]);
            mIAPMenu.AddItem(itemToAdd);
        }

        if (length > 0)
        {
            // Passing -1 selects the first item. HighlightItem then sets the frame state directly,
            // because a new list has no previous highlight to clear.
            mIAPMenu.ProcessSelected(mAddedItems[0].FindChildItem("BtnFrame"), -1);

            // selection effect, each item has its own highlight
            HighlightItem(mAddedItems[0]);
        }
    }

    /**
     * @brief: to add character items
     */
    private void AddCharacterItems()
    {
        mIAPMenu.ClearItems();
        ClearDescription();

        int length = mTabsList[1].Length;
        mAddedItems = new UiItem[length];

        for (int i = 0; i < length; i++)
        {
            UiItem itemToAdd = DuplicateItem(mTemplate);
            mAddedItems[i] = itemToAdd;
            itemToAdd.SetVisibility(true);
            itemToAdd.SetName("Character" + i);

            // set texture data
            itemToAdd.FindChildItem("AniIcon").SetTexture(mItemTextures[1][i]);

            // set text data
            itemToAdd.FindChildItem("TxtHeader").SetText(mTabsList[1][i].itemName);
            itemToAdd.FindChildItem("TxtCost").SetText(mTabsList[1][i].price + "");

            // A locked item keeps the gem price and icon from the template. Only an unlocked item
            // is relabelled as purchased.
            if (mTabsList[1][i].itemUnlocked)
                LockUnlockSymbols(itemToAdd, false);
            else
                LockUnlockSymbols(itemToAdd, true);

            mIAPMenu.AddItem(itemToAdd);
        }

        if (length > 0)
        {
            mIAPMenu.ProcessSelected(mAddedItems[0].FindChildItem("BtnFrame"), -1);

            // selection effect, each item has its own highlight
            HighlightItem(mAddedItems[0]);
        }
    }

    private void LockUnlockSymbols(UiItem item, bool islocked)
    {
        if (islocked)
        {
        }
        else
        {
            item.FindChildItem("AniIconGems").SetVisibility(false);

            string purchasedString = StringTable.GetStringData(_TxtPurchased._ID, _TxtPurchased._Text);
            item.FindChildItem("TxtCost").SetText(purchasedString);
        }
    }

    /**
     * @brief: to add ride items
     */
    private void AddRideItems()
    {
        mIAPMenu.ClearItems();
        ClearDescription();

        int length = mTabsList[2].Length;
        mAddedItems = new UiItem[length];

        for (int i = 0; i < length; i++)
        {
            UiItem itemToAdd = DuplicateItem(mTemplate);
            mAddedItems[i] = itemToAdd;
            itemToAdd.SetVisibility(true);
            itemToAdd.SetName("Rider_" + i);

            // set texture data
            itemToAdd.FindChildItem("AniIcon").SetTexture(mItemTextures[2][i]);

            // set text data
            itemToAdd.FindChildItem("TxtHeader").SetText(mTabsList[2][i].itemName);
            itemToAdd.FindChildItem("TxtCost").SetText(mTabsList[2][i].price + "");

            if (mTabsList[2][i].itemUnlocked)
                LockUnlockSymbols(itemToAdd, false);
            else
                LockUnlockSymbols(itemToAdd, true);

            mIAPMenu.AddItem(itemToAdd);
        }

        if (length > 0)
        {
            mIAPMenu.ProcessSelected(mAddedItems[0].FindChildItem("BtnFrame"), -1);

            // selection effect, each item has its own highlight
            HighlightItem(mAddedItems[0]);
        }
    }

    /**
     * @brief: to add more theme items
     */
    private void AddThemeItems()
    {
        mIAPMenu.ClearItems();
        ClearDescription();

        int length = mTabsList[3].Length;
        mAddedItems = new UiItem[length];

        for (int i = 0; i < length; i++)
        {
            UiItem itemToAdd = DuplicateItem(mTemplate);
            mAddedItems[i] = itemToAdd;
            itemToAdd.SetVisibility(true);

            // set texture data
            itemToAdd.FindChildItem("AniIcon").SetTexture(mItemTextures[3][i]);

            // set text data
            itemToAdd.FindChildItem("TxtHeader").SetText(mTabsList[3][i].itemName);
            itemToAdd.FindChildItem("TxtCost").SetText(mTabsList[3][i].price + "");

            if (mTabsList[3][i].itemUnlocked)
                LockUnlockSymbols(itemToAdd, false);
            else
                LockUnlockSymbols(itemToAdd, true);

            mIAPMenu.AddItem(itemToAdd);
        }

        if (length > 0)
        {
            mIAPMenu.ProcessSelected(mAddedItems[0].FindChildItem("BtnFrame"), -1);

            // selection effect, each item has its own highlight
            HighlightItem(mAddedItems[0]);
        }
    }

    /**
     * @brief: to add content items
     */
    private void AddContentItems()
    {
        mIAPMenu.ClearItems();
        ClearDescription();

        int length = mTabsList[4].Length;
        mAddedItems = new UiItem[length];

        for (int i = 0; i < length; i++)
        {
            UiItem itemToAdd = DuplicateItem(mTemplate);
            mAddedItems[i] = itemToAdd;
            itemToAdd.SetVisibility(true);

            // set texture data
            itemToAdd.FindChildItem("AniIcon").SetTexture(mItemTextures[4][i]);

            // set text data
            itemToAdd.FindChildItem("TxtHeader").SetText(mTabsList[4][i].itemName);
            itemToAdd.FindChildItem("TxtCost").SetText(mTabsList[4][i].price + "");

            if (mTabsList[4][i].itemUnlocked)
                LockUnlockSymbols(itemToAdd, false);
            else
                LockUnlockSymbols(itemToAdd, true);

            mIAPMenu.AddItem(itemToAdd);
        }

        if (length > 0)
        {
            mIAPMenu.ProcessSelected(mAddedItems[0].FindChildItem("BtnFrame"), -1);

            // selection effect, each item has its own highlight
            HighlightItem(mAddedItems[0]);
        }
    }

    /**
     * @brief: based on the tab selected and item selected on that tab, set appropriate highlight pad
     * 		   and show appropriate information on the label
     */
    public void SelectItem()
    {
        int selectedItemIndex = mIAPMenu.GetSelectedItemIndex();
        UiItem selectedItem = mIAPMenu.GetSelectedItem();

        UnHighlightOtherItems(selectedItem);

        if (mSelectedTab == Tabs.GEMS)
        {
            DisplayGemDetails(selectedItemIndex);
        }
        else if (mSelectedTab == Tabs.CHARACTERS)
        {
            DisplayCharacterDetails(selectedItemIndex);
        }
        else if (mSelectedTab == Tabs.RIDES)
        {
            DisplayRideDetails(selectedItemIndex);
        }
        else if (mSelectedTab == Tabs.THEMES)
        {
            DisplayThemeDetails(selectedItemIndex);
        }
        else if (mSelectedTab == Tabs.CONTENT)
        {
            DisplayContentDetails(selectedItemIndex);
        }

        // unlocked items can't be bought again
        if (mSelectedTab != Tabs.GEMS)
        {
            if (mTabsList[(int)mSelectedTab][selectedItemIndex].itemUnlocked)
            {
                mBtnBuy.SetVisibility(false);
            }
            else
            {
                mBtnBuy.SetVisibility(true);
            }
        }
    }


    /**
     * @brief: to highlight our rectangle in background of purchase, unlock items
     */
    private void HighlightItem(UiItem selectedItem)
    {
        // as state up sets button to off - so its inverse of what we want to show
        UiToggleButton temp = null;
        if (mPrevSelected != null && selectedItem != mPrevSelected)
        {
            temp = (UiToggleButton)mPrevSelected.FindChildItem("BtnFrame");
            temp.SetStateUp(true);
        }
        temp = (UiToggleButton)selectedItem.FindChildItem("BtnFrame");
        temp.SetStateUp(false);
        mPrevSelected = selectedItem;
    }

    /**
     * @brief: to remove the highlight from the previously selected item
     */
    private void UnHighlightOtherItems(UiItem selectedItem)
    {
        // as state up sets button to off - so its inverse of what we want to show
        UiToggleButton temp = null;
        if (mPrevSelected != null && selectedItem != mPrevSelected)
        {
            temp = (UiToggleButton)mPrevSelected.FindChildItem("BtnFrame");
            temp.SetStateUp(true);
        }
        mPrevSelected = selectedItem;
    }

    /** 
     * @brief: selected Gem item details 
     */
    private void DisplayGemDetails(int selected)
    {
        mAniCurrency.SetVisibility(false);
        string description = mTabsList[0][selected].description;
        string itemCost = mGemsPrice[selected];
        mBtnBuy.SetVisibility(true);

        // in editor We can process directly
        if (!Application.isEditor)
        {
            if (!pIsProductRequestDone)
            {
                description = string.Empty;
                mBtnBuy.SetVisibility(false);
            }
            else if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                description = _TxtConnectionError.GetLocalizedString();
                // When offline, the configured default price is shown instead of any store price,
                // and Buy is hidden.
                itemCost = mGemsDefaultPrice[selected];
                mBtnBuy.SetVisibility(false);
            }
        }

        if (itemCost != string.Empty)
            itemCost = GameSettings.pInstance._Currency + " " + itemCost;

        DisplayDetails(mTabsList[0][selected].itemName, description, mItemTextures[0][selected], itemCost);
    }

    /** 
     * @brief: selected character item details 
     */
    private void DisplayCharacterDetails(int selected)
    {
        mAniCurrency.SetVisibility(true);
        DisplayDetails(mTabsList[1][selected].itemName, mTabsList[1][selected].description, mItemTextures[1][selected], mTabsList[1][selected].price + "");
        mBtnBuy.SetVisibility(true);
    }

    /**
     * @brief: selected ride item details 
     */
    private void DisplayRideDetails(int selected)
    {
        mAniCurrency.SetVisibility(true);
        DisplayDetails(mTabsList[2][selected].itemName, mTabsList[2][selected].description, mItemTextures[2][selected], mTabsList[2][selected].price + "");
        mBtnBuy.SetVisibility(true);
    }

    /** 
     * @brief: selected theme item details 
     */
    private void DisplayThemeDetails(int selected)
    {
        mAniCurrency.SetVisibility(true);
        DisplayDetails(mTabsList[3][selected].itemName, mTabsList[3][selected].description, mItemTextures[3][selected], mTabsList[3][selected].price + "");
        mBtnBuy.SetVisibility(true);
    }

    /** 
     * @brief: selected content item details 
     */
    private void DisplayContentDetails(int selected)
    {

        mAniCurrency.SetVisibility(true);
        DisplayDetails(mTabsList[4][selected].itemName, mTabsList[4][selected].description, mItemTextures[4][selected], mTabsList[4][selected].price + "");
        mBtnBuy.SetVisibility(true);
    }

    bool AllChaptersUnlocked()
    {
        return true;

    }



    private void DisplayCoinDetails(int selected)
    {
        string description = string.Empty;
        string itemName = mTabsList[0][selected].itemName;
        string itemCost = mGemsPrice[selected];

        // developer mode
        if (Application.isEditor)
        {
            itemCost = "10";
        }


        // we have to check whether price found or not 
        if (itemCost == string.Empty || Application.internetReachability == NetworkReachability.NotReachable)
        {
            mBtnBuy.SetVisibility(false);
            description = _TxtConnectionError.GetLocalizedString();
        }
        else
        {
            mBtnBuy.SetVisibility(true);
            description = mTabsList[0][selected].description;
        }

        DisplayDetails(itemName, description, mItemTextures[0][selected], GameSettings.pInstance._Currency + " " + mGemsPrice[selected]);
    }

    private void DisplayDetails(string header, string description, Texture t, string itemCost)
    {
        // "|" in a description marks a line break.
        description = string.Empty + description.Replace("|", "\r\n");

        mTxtHeader.SetText(header);
        mTxtDescription.SetText(description);
        mAniPreviewIcon.SetTexture(t);
        mTxtItemCost.SetText(itemCost);
    }

    public void SetActiveBeaverItem()
    {

    }
    public void SetActiveEnemyItem()
    {

    }
    public void BuyProduct()
    {
        int selectedItemIndex = mIAPMenu.GetSelectedItemIndex();
        bool dummyStore = false;

        // In the editor, the gems are credited at once without any store round trip, and nothing
        // is saved.
        if (Application.isEditor)
        {
            IAPInfo.pInstance.pGemCount += _GemsDataList[selectedItemIndex].quantity;
            UpdateGemCounter();
        }
        else
        {
            if (!dummyStore)
            {
                IAPItemData iapData = GameSettings.pInstance.GetIAPItemData(_GemsDataList[selectedItemIndex].productID);

                if (iapData != null && IAPManager.pInstance != null)
                    IAPManager.pInstance.PurchaseProduct(iapData, IAPStoreCategory.GEMS, gameObject);
                else
                    return;
            }
            else
            {
                StartCoroutine(UndergroundPuchase(selectedItemIndex));
            }

            // no transaction until server showed a response
            mBtnBuy.SetDisabled(true);
            ShowLoadingGears(true);
        }

    }

    IEnumerator UndergroundPuchase(int selectedItem)
    {
        yield return new WaitForSeconds(3f);
        OnPurchaseSuccessful(_GemsDataList[selectedItem].productID);
    }

    public void ShowLoadingGears(bool visible)
    {
        mLoadingGears.SetVisibility(visible);
        // The loading overlay blocks both this screen and the item list, so another purchase
        // cannot start while one is pending.
        SetInteractive(!visible);
        mIAPMenu.SetInteractive(!visible);
    }

    /** @brief: when user clicks on unlock, lets present a dialog to them
     * 		  after confirmation from dialog, purchase or unlock the product
     * 
     */
    public void PromptUnlock()
    {
        int price = 0;
        int selectedItemIndex = mIAPMenu.GetSelectedItemIndex();

        string itemName = string.Empty;

        // The price is read from the tab list at the current selection index, and that list has
        // been re-sorted, so the index points into the sorted order and not into the editor data
        // order.
        price = (int)mTabsList[(int)mSelectedTab][selectedItemIndex].price;
        itemName = mTabsList[(int)mSelectedTab][selectedItemIndex].itemName;


        // if player has not enough gems to get it, ask him to buy gems first
        if (price > IAPInfo.pInstance.pGemCount)
        {
            string msg = StringTable.GetStringData(_TxtMsgNeedGems._ID, _TxtMsgNeedGems._Text);
            msg = string.Format(msg, itemName);

            IAPInfo.pInstance.ShowIAPPurchaseGenericDB(msg, "purchaseGemsCallback", "closeButtonCallback", gameObject);
        }
        else
        {
            string msg = StringTable.GetStringData(_TxtConfirmUnlock._ID, _TxtConfirmUnlock._Text);
            msg = string.Format(msg, itemName);

            // The name of the last purchased content or theme is stored before the player confirms
            // the dialog. It stays stored even if the dialog is closed.
            if (mSelectedTab == Tabs.CONTENT)
                PlayerPrefs.SetString("LAST_PURCHASED_CONTENT", itemName);
            else if (mSelectedTab == Tabs.THEMES)
                PlayerPrefs.SetString("LAST_PURCHASED_THEME", itemName);

            IAPInfo.pInstance.ShowIAPPurchaseGenericDB(msg, "unlockItemCallback", gameObject);
        }
    }

    void closeButtonCallback()
    {
        IAPInfo.pInstance.OnIAPDBClose();

        SetExclusive(null);
    }
    void purchaseGemsCallback()
    {
        IAPInfo.pInstance.OnIAPDBClose();
        SetExclusive(null);

        SelectGemsTab();
    }
    void unlockItemCallback()
    {
        IAPInfo.pInstance.OnIAPDBClose();
        SetExclusive(null);


        int selectedItemIndex = mIAPMenu.GetSelectedItemIndex();

        // reduce gems by price
        IAPInfo.pInstance.pGemCount -= (int)mTabsList[(int)mSelectedTab][selectedItemIndex].price;
        UpdateGemCounter();

        // The flag is set on the array entry before the tab is rebuilt, so AddCharacterItems and
        // the others below already draw the item as purchased.
        mTabsList[(int)mSelectedTab][selectedItemIndex].itemUnlocked = true;
        string itemId = mTabsList[(int)mSelectedTab][selectedItemIndex].itemId.ToString();
        // The item is written to the offline inventory and saved right away. That way
        // GetItemsLockInfo finds it on the next open through IsItemPurchased or FindItem.
        CommonInventoryDataOffline.AddPurchasedItem(itemId);
        PairDataPlayerPrefs.Save(null);

        // what is selected now ?
        switch (mSelectedTab)
        {
            case Tabs.CHARACTERS:
                AddCharacterItems();
                break;

            case Tabs.RIDES:
                AddRideItems();
                break;

            case Tabs.THEMES:
                PurchaseThemeSuccess(itemId);
                break;

            case Tabs.CONTENT:
                PurchaseLessonSuccess(itemId);
                break;
        }

        // Themes and content are re-sorted inside the success handlers above, so their texture
        // arrays are reloaded to match the new order before the item list is rebuilt. Characters
        // and rides were already rebuilt above, in their old order.
        SetTabTextures();

        // Themes and content are rebuilt only after SetTabTextures, so the new item widgets take
        // the icons in the sorted order.
        switch (mSelectedTab)
        {
            case Tabs.THEMES:
                AddThemeItems();
                break;

            case Tabs.CONTENT:
                AddContentItems();
                break;
        }
    }

    private void PurchaseLessonSuccess(string invID)
    {
        // Buying the all-lessons item unlocks and records every content item, including itself,
        // then force-sorts the whole tab.
        if (invID == IAPInfo.pInstance._AllLessonsID)
        {
            for (int i = 0; i < mTabsList[4].Length; i++)
            {
                CommonInventoryDataOffline.AddPurchasedItem(mTabsList[4][i].itemId.ToString());
                mTabsList[4][i].itemUnlocked = true;
            }

            // sort items
            SortItemsInTab((int)mSelectedTab, true);
        }
        else
        {
            // A single lesson is moved to the end before the all-lessons check. If that check then
            // unlocks the bundle item, the bundle item is not moved.
            SortItemsInTab((int)mSelectedTab, false);

            if (IAPInfo.pInstance.IsAllLessonsPurchased())
            {
                // this was the last lesson to unlock
                // so unlock the all lessons item too
                CommonInventoryDataOffline.AddPurchasedItem(IAPInfo.pInstance._AllLessonsID);

                // mark the all lessons item as unlocked
                for (int i = 0; i < mTabsList[4].Length; i++)
                {
                    if (mTabsList[4][i].itemId.ToString() == IAPInfo.pInstance._AllLessonsID)
                    {
                        mTabsList[4][i].itemUnlocked = true;
                        break;
                    }
                }
            }

        }
    }

    private void PurchaseThemeSuccess(string invID)
    {
        // Buying the all-themes item unlocks and records every theme, then force-sorts the whole
        // tab.
        if (invID == IAPInfo.pInstance._AllThemesID)
        {
            for (int i = 0; i < mTabsList[3].Length; i++)
            {
                CommonInventoryDataOffline.AddPurchasedItem(mTabsList[3][i].itemId.ToString());
                mTabsList[3][i].itemUnlocked = true;
            }

            // sort items
            SortItemsInTab((int)mSelectedTab, true);
        }
        else
        {
            SortItemsInTab((int)mSelectedTab, false);

            if (IAPInfo.pInstance.IsAllThemesPurchased())
            {
                // this was the last theme to unlock
                // so unlock the all themes item too
                CommonInventoryDataOffline.AddPurchasedItem(IAPInfo.pInstance._AllThemesID);

                // mark the all themes item as unlocked
                for (int i = 0; i < mTabsList[3].Length; i++)
                {
                    if (mTabsList[3][i].itemId.ToString() == IAPInfo.pInstance._AllThemesID)
                    {
                        mTabsList[3][i].itemUnlocked = true;
                        break;
                    }
                }
            }

        }
    }

    void ShowBuyMoreCoinsUI()
    {
        SelectGemsTab();
    }

    /**
     * @brief: called by the store when a purchase went through
     * 
     */
    public void OnPurchaseSuccessful(string productIdentifier)
    {
        Debug.Log("UiIAP OnPurchaseSuccessful :: " + productIdentifier);
        for (int i = 0; i < _GemsDataList.Length; i++)
        {
            Debug.Log("IAPInfo OnPurchaseSuccessful :: " + _GemsDataList[i].productID);
            // A product ID that matches no gem pack credits nothing, but the loading overlay is
            // still cleared and the inventory is refreshed.
            if (productIdentifier.Equals(_GemsDataList[i].productID))
            {
                IAPInfo.pInstance.pGemCount += _GemsDataList[i].quantity;
                UpdateGemCounter();
                mBtnBuy.SetDisabled(false);
                ShowLoadingGears(false);
                PairDataPlayerPrefs.Save(null);

                Debug.Log("UiIAP pGemCount :: " + IAPInfo.pInstance.pGemCount);
            }
        }
        ShowLoadingGears(false);
        IAPInfo.pInstance.GetInventory();
    }

    /**
     * @brief: in case of failed , we should enable our buttons
     */
    public void OnPurchaseFailed(string error)
    {
        IAPInfo.pInstance.GetInventory();

        mPurchaseID = null;
        mBtnBuy.SetDisabled(false);
        ShowLoadingGears(false);
    }

    public void OnPurchaseCancelled(string error)
    {
        mBtnBuy.SetDisabled(false);
        ShowLoadingGears(false);
    }

    // to show prices from the store
    public void RestoreGemItemPrice()
    {
        for (int i = 0; i < mIAPStrings.Length; i++)
        {
            // A product that is missing from mIAPList keeps its current price string, which starts
            // as the configured default.
            if (mIAPList.Contains(mIAPStrings[i]))
            {
                mGemsPrice[i] = (string)mIAPList[mIAPStrings[i]];
            }
        }

        UpdateGemItemPrice();
    }

    public void UpdateGemItemPrice()
    {
        if (mSelectedTab == Tabs.GEMS)
        {
            int selectedItemIndex = mIAPMenu.GetSelectedItemIndex();

            // update texts
            for (int i = 0; i < mGemsPrice.Length; i++)
                mAddedItems[i].FindChildItem("TxtCost").SetText(GameSettings.pInstance._Currency + " " + mGemsPrice[i]);

            mTxtItemCost.SetText(GameSettings.pInstance._Currency + " " + mGemsPrice[selectedItemIndex]);

            DisplayGemDetails(selectedItemIndex);
        }
    }

    public void ClearDescription()
    {
    }

    public void UpdateGemCounter()
    {
        mTxtGemCounter.SetText(IAPInfo.pInstance.pGemCount.ToString());
    }

    private void DisableItem(UiItem item)
    {
        item.FindChildItem("BtnFrame").Disable();
        item.FindChildItem("AniIcon").Disable();
        item.FindChildItem("TxtCoins").Disable();
    }
}
