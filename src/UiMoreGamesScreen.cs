/*
 * Builds the scrolling list of apps from the MoreGameInfo array of the UiMoreGames that opened it,
 * and rotates a banner among apps that have banner textures. Its Start depends on the opener
 * having set _MessageObject right after instantiation. Tapping an icon or long-pressing the banner
 * opens that app's store URL at index 1 when the device is online, and otherwise shows a
 * no-network alert. The close button notifies the opener through SendMessage and then destroys
 * this screen object.
 */
using UnityEngine;
using System;

public class UiMoreGamesScreen : UiInterface
{
    public GameObject _MessageObject = null;

    UiItem mBtnClose = null;
    UiItem mBtnBanner = null;
    UIMoreGamesScroll mMoreGamesScroll = null;
    UiMoreGames mMoreGames = null;
    UiItem mGameIconTemplate = null;

    MoreGameInfo[] mMoreGamesInfo = null;

    private float mSecElapsed = 0;
    /// <summary>
    /// Starts at 5 rather than 0, so with a data refresh time below 5 the first banner appears on
    /// the frame after banners are found.
    /// </summary>
    private float mBannerRefreshedTime = 5;
    /// <summary>
    /// -1 means no banner has been shown yet; ProcessLongClick ignores the banner until then.
    /// </summary>
    private int mCurrentBannerNum = -1;
    private float mBannerRefreshTime = 5;
    /// <summary>
    /// Set by Update's else branch once any app has a banner; until then each frame scans for one.
    /// </summary>
    private bool mHasBanners = false;
    public float _LongPressTime = 3;
    private bool mIsItemPressed = false;

    public override void Start()
    {
        base.Start();
        mBtnClose = FindItem("BtnMoreGamesClose");
        mGameIconTemplate = FindItem("MoreGamesIconTemplate"); // template
        mBtnBanner = FindItem("BtnMoreGamesBanner");
        mMoreGamesScroll = GetComponent<UIMoreGamesScroll>();
        mMoreGames = _MessageObject.GetComponent<UiMoreGames>();
        mMoreGamesInfo = mMoreGames.pMoreGamesInfo;
        mBannerRefreshTime = KAMoreGamesData.pMoreGamesData._BannerRefreshTime;
        AddMoreGamesItems();
        // With zero, the first ProcessMouseDown after a press with a positive frame time already
        // exceeds it, so a held press counts as a long click almost at once.
        _LongPressTime = 0;
    }

    public override void Update()
    {
        base.Update();

        if (mMoreGames.pBundleReady && !mMoreGames.pNoMoreGames)
        {
            if(mHasBanners && !mIsItemPressed)
            {
                mBannerRefreshedTime += Time.deltaTime;
                if (mBannerRefreshedTime > mBannerRefreshTime)
                {
                    // Advances to the next app with a banner, at most one lap; e.g. with 4 apps,
                    // current index 1 and banners only on 0 and 3, it visits 2 and then stops at
                    // 3.
                    for (int i = 0; i < mMoreGamesInfo.Length; i++)
                    {
                        mCurrentBannerNum++;
                        mCurrentBannerNum = (mCurrentBannerNum >= mMoreGamesInfo.Length) ? 0 : mCurrentBannerNum;
                        if (mMoreGamesInfo[mCurrentBannerNum]._BannerTex != null)
                            break;
                        UtDebug.Log("mCurrentBannerNum = " + mCurrentBannerNum);
                    }
                    mBannerRefreshedTime = 0f;

                    mBtnBanner.SetTexture(mMoreGamesInfo[mCurrentBannerNum]._BannerTex);
                }
            }
            else
            {
                for (int i = 0; i < mMoreGamesInfo.Length; i++)
                {
                    if(mMoreGamesInfo[i]._BannerTex != null)
                    {
                        mHasBanners = true;
                        break;
                    }
                }
            }
        }
    }

    public override void ProcessMousePress(UiItem item)
    {
        base.ProcessMousePress(item);
        mIsItemPressed = true;
        mSecElapsed = 0;
    }

    /// <summary>
    /// Leaving the item cancels the press, so dragging off it never fires a long click.
    /// </summary>
    public override void ProcessHoverExit(UiItem item)
    {
        base.ProcessHoverExit(item);
        mIsItemPressed = false;
        mSecElapsed = 0;
    }

    public override void ProcessMouseDown(UiItem item)
    {
        base.ProcessMouseDown(item);

        // Time adds up over ProcessMouseDown calls, and the flag is cleared on firing, so one hold
        // gives one long click.
        if (mIsItemPressed)
        {
            mSecElapsed += Time.deltaTime;
            if (mSecElapsed > _LongPressTime)
            {
                mIsItemPressed = false;
                mSecElapsed = 0;
                ProcessLongClick(item);
            }
        }
    }

    private void ProcessLongClick(UiItem item)
    {
        if (item == mBtnBanner)
        {
            string storeUrl = string.Empty;
            if(mCurrentBannerNum != -1)
            {
                storeUrl = mMoreGamesInfo[mCurrentBannerNum]._StoreUrl[1];//google play url
                if(UtUtilities.IsConnectedToWWW())
                {
                      Application.OpenURL(storeUrl);
                }
                else
                {
                    GameUtilities.Alert(GameSettings.pInstance._NoNetworkTitleMsg.GetLocalizedString(),GameSettings.pInstance._NoNetworkMsg.GetLocalizedString());
                }
            }
        }
    }

    public override void ProcessClicked(UiItem inItem)
    {
        base.ProcessClicked(inItem);
        if (inItem == mBtnClose)
        {
            if (_MessageObject != null)
                _MessageObject.SendMessage("OnMoreGamesClosed", SendMessageOptions.DontRequireReceiver);
            Destroy(this.gameObject);
        }
    }

    private void AddMoreGamesItems()
    {
        mMoreGamesScroll.ClearItems();
        for (int i = 0; i < mMoreGamesInfo.Length; i++)
        {
            UiItem item = DuplicateItem(mGameIconTemplate);
            item.SetTexture(mMoreGamesInfo[i]._StoreIconTex);
            item.SetVisibility(true);
            // Names hold literal backslash-n pairs as line breaks; the converted name is written
            // back into the shared MoreGameInfo, so later screens already get it converted.
            if (mMoreGamesInfo[i]._AppName.Contains("\\n"))
            {
                mMoreGamesInfo[i]._AppName = mMoreGamesInfo[i]._AppName.Replace("\\n", System.Environment.NewLine);
            }
            item.FindChildItem("TxtBtnMoreGamesIconsText").SetText(mMoreGamesInfo[i]._AppName);
            
            mMoreGamesScroll.AddItem(item);
        }
    }

    public void SelectedMoreGamesApp(UiItem inItem)
    {
        // The scroll index equals the mMoreGamesInfo index because AddMoreGamesItems clears the
        // list and adds items in array order.
        int index = mMoreGamesScroll.FindItemIndex(inItem);
        string storeUrl = string.Empty;
        
        storeUrl = mMoreGamesInfo[index]._StoreUrl[1];//google play url
        
        if (UtUtilities.IsConnectedToWWW())
        {
            UtDebug.Log(" clicked store icon " + storeUrl);
            Application.OpenURL(storeUrl);
        }
        else
        {
            GameUtilities.Alert(GameSettings.pInstance._NoNetworkTitleMsg.GetLocalizedString(),GameSettings.pInstance._NoNetworkMsg.GetLocalizedString());
        }
    }
}
