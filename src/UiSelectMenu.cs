/*
 * Builds a selectable item menu for one category from two asynchronous sources: a chain of stores
 * loaded one after another, and a list of item IDs loaded in parallel. ChangeCategory resets state
 * and starts both loads. OnStoreLoaded and OnLoadItemDataReady collect items, unique by ItemID,
 * into mDBItemList, and whichever source finishes last calls FinishMenuItems, which turns them
 * into menu entries once. Selection runs through SelectItem and UnSelectItem, which can take the
 * chosen entry out of the list and attach it to the cursor. Subclasses override the empty hooks at
 * the end to tie the menu to their own data.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class UiSelectMenu : UiMenu
{
    public static bool _ShowItemID = false;
    public Texture2D _LockedIcon;
    public AudioClip _LockedVO;
    public GUISkin _QuanSkin;
    public int[] _StoreIDs;
    public GUISkin _ToolTipSkin;
    public bool _DefaultFirstItem;
    /// <summary>
    /// When true, an item with quantity N becomes N separate entries of quantity 1; when false, one
    /// entry carries the whole quantity.
    /// </summary>
    public bool _MultiInstance = true;
    public int _LockIconOffX = 25;
    public int _LockIconOffY = 25;
    /// <summary>
    /// Pixel width and height for each entry; passed into the item data and reapplied by AddOneItem
    /// when positive.
    /// </summary>
    public int _WHSize = 80;

    /// <summary>
    /// When set, the selected entry is taken out of the menu while selected and put back on
    /// unselect.
    /// </summary>
    public bool _RemoveWhenSelected;
    public bool _UseIconCursor;
    public AudioClip _IntroVO;
    public AudioClip[] _LongIntroVO;

    /// <summary>
    /// Makes MenuOnGUI push the visible range to the bundle loader on its first drawn frame.
    /// </summary>
    protected bool mNeedPageCheck = true;
    protected int mCategoryID = 233;

    public class DBItem
    {
        public ItemData _Item;
        public int _Quantity = 1;

        public DBItem(ItemData item, int quantity)
        {
            _Item = item;
            _Quantity = quantity;
        }

        public string GetItemPartType(ItemData item)
        {
            ItemDataCategory[] clist = item.Category;
            if ((clist != null) && (clist.Length > 0)) {
            }
            UtDebug.LogError(" Item is not one of the avatar part type");
            return String.Empty;
        }
    }
    /// <summary>
    /// Items gathered from stores and the ID list, unique by ItemID; cleared on each category
    /// change and read by FinishMenuItems.
    /// </summary>
    protected List<DBItem> mDBItemList = new List<DBItem>();
    /// <summary>
    /// False until ChangeCategory runs; while false, Update starts the load once data is ready, and
    /// ReloadMenu sets it back to false to rebuild.
    /// </summary>
    public bool mItemInitialized;
    public UiInterface mMainUI;
    public UiItem mCurSelectedItem;
    public int[] _LoadItemIdList;

    // Public Properties
    public int pCategoryID { get { return mCategoryID; } set { mCategoryID = value; } }
    public bool pMenuPopulated = false;

    // Protected Members
    protected UiItem mCursorItem;
    protected bool mFirstItemProcessed;

    // Private Members
    private bool IsInList(int itemID)
    {
        // Linear scan, so adding n items costs on the order of n squared comparisons.
        foreach (DBItem item in mDBItemList)
        {
            if (itemID == item._Item.ItemID)
                return true;
        }
        return false;
    }

    public void    ReloadMenu()
    {
        // The next Update then calls ChangeCategory with force, rebuilding the menu from scratch
        // once data is ready.
        mItemInitialized = false;
    }
    public override void Initialize(UiInterface parentInt)
    {
        base.Initialize(parentInt);

        mMainUI = parentInt;
        // A menu without its own tooltip skin falls back to the quantity skin.
        if (_ToolTipSkin == null) 
            _ToolTipSkin = _QuanSkin;
    }

    public virtual void AddInvMenuItem(ItemData item)
    {
        AddInvMenuItem(item, 1);
    }

    public virtual void AddInvMenuItem(ItemData item, int quantity)
    {
        // The entry is built from a loading item that CoBundleLoader supplies for this data, and
        // is left non-interactive here.
        UiItem newItem = AddItem(CoBundleLoader.GetLoadingItemStatic(new UiSelectItemData(this, item, _WHSize, quantity)));
        newItem.SetInteractive(false);
    }

    public virtual void ChangeCategory(int c)
    {
        ChangeCategory(c, false);
    }
 
    public override void SetVisibility(bool t)
    {
        base.SetVisibility(t);
        if (t == true)
        {
        }
        else
        {
            // Hiding the menu drops the current selection, which also detaches the cursor icon and
            // returns any removed entry to the list.
            UnSelectItem();
        }
    }

    /// <summary>
    /// Index into _StoreIDs of the store whose reply is awaited.
    /// </summary>
    private int mCurStoreIdx;
    protected bool mStoreLoading;
    /// <summary>
    /// ID loads still outstanding; finishing waits for this to reach zero.
    /// </summary>
    protected int mNumItemToBeLoaded;
    /// <summary>
    /// Set by FinishMenuItems so that entries are built only once per category change.
    /// </summary>
    protected bool mFinalized;

    public virtual void OnStoreLoaded(StoreData sd)
    {
        // Replies for any store other than the one awaited are ignored, so stores are consumed
        // strictly in _StoreIDs order.
        if (sd.mID == _StoreIDs[mCurStoreIdx])
        {
            StoreCategoryData sdata = sd.FindCategoryData(mCategoryID);
            if (sdata != null && sdata.mItems != null)
            {
                foreach (ItemData item in sdata.mItems)
                {
                    if (item.IsSubPart())
                        continue;
                    if (!IsInList(item.ItemID))
                        mDBItemList.Add(new DBItem(item, 1));
                }
            }
            // Each reply requests the next store; after the last, the menu finishes here if no ID
            // loads are pending, else OnLoadItemDataReady finishes it. With _StoreIDs {5, 9}: load
            // 5, its reply loads 9, and the reply for 9 ends the chain.
            if (mCurStoreIdx == (_StoreIDs.Length - 1))
            {
                mStoreLoading = false;
                if (mNumItemToBeLoaded == 0)
                    FinishMenuItems();
            }
            else
            {
                mCurStoreIdx++;
                ItemsInStoreData.Load(_StoreIDs[mCurStoreIdx], gameObject);
            }
        }
    }

    public virtual void FinishMenuItems()
    {
        // Both completion paths can reach this; the flag turns a second call into a no-op until
        // ChangeCategory clears it.
        if (mFinalized)
            return;
        mFinalized = true;

        foreach (DBItem itemData in mDBItemList)
        {
            if (_MultiInstance)
            {
                // An item with _Quantity 3 becomes three entries of quantity 1.
                for (int i = 0; i < itemData._Quantity; i++)
                    AddInvMenuItem(itemData._Item, 1);
            }
            else
                AddInvMenuItem(itemData._Item, itemData._Quantity);
        }
        // Selects whatever entry IsItemCurrent reports, and pViewChanged makes the next MenuOnGUI
        // refresh the visible range.
        UpdateSelectedWithCurrent();
        pViewChanged = true;
        pMenuPopulated = true;
    }

    public void OnLoadItemDataReady(int itemID, ItemData dataItem, object inUserData)
    {
        // An item a store already listed is not added twice.
        if (!IsInList(itemID))
            mDBItemList.Add(new DBItem(dataItem, 1));
        // Counts down even for duplicates, so it reaches zero once every requested ID has replied;
        // finishing also waits for the store chain.
        mNumItemToBeLoaded--;
        if (mNumItemToBeLoaded == 0 && !mStoreLoading)
            FinishMenuItems();
    }

    public virtual void ChangeCategory(int c, bool forceChange)
    {
        // Asking for the category already shown does nothing unless forced.
        if (!forceChange && c == mCategoryID)
            return;

        pMenuPopulated = false;
        mFirstItemProcessed = false;
        mCategoryID = c;
        mItemInitialized = true;

        ClearItems();
        mDBItemList.Clear();
        mFinalized = false;
        pViewChanged = true;

        mNumItemToBeLoaded = 0;
        // Both the counter and mStoreLoading are set before any request, so an ID reply that
        // arrives early cannot finish the menu before the stores are requested.
        mStoreLoading = true;

        if(_LoadItemIdList != null && _LoadItemIdList.Length > 0)
        {
            mNumItemToBeLoaded = _LoadItemIdList.Length;
            foreach (int item in _LoadItemIdList)
                ItemData.Load(item, new ItemDataEventHandler(OnLoadItemDataReady), null);
        }

        if (_StoreIDs != null && _StoreIDs.Length > 0)
        {
            mCurStoreIdx = 0;
            ItemsInStoreData.Load(_StoreIDs[mCurStoreIdx], gameObject);
        }
        else
            mStoreLoading = false;

        // With neither source configured, the menu finishes at once with an empty list.
        if (mStoreLoading == false && mNumItemToBeLoaded == 0)
        {
            mStoreLoading = false;
            FinishMenuItems();
        }
    }

    public virtual void UpdateRange(int s, int e)
    {
        // MenuOnGUI passes the top index and the page size as the two arguments.
        CoBundleLoader.SetVisibleRangeStatic(this, s, e);
    }

    public override void MenuOnGUI()
    {
        if (!_Visible)
            return;

        if (mItemInitialized == false)
            return;

        // A frame that updates the loader's visible range skips normal menu drawing; drawing
        // resumes on the next frame.
        if (mNeedPageCheck || pViewChanged)
        {
            mNeedPageCheck = false;
            pViewChanged = false;
            UpdateRange(GetTopItemIdx(), GetNumItemsPerPage());
        }
        else
            base.MenuOnGUI();
    }


    public override void ProcessSelected(UiItem item, int idx)
    {
        base.ProcessSelected(item, idx);

        // Lock uiitem checking here:
        UiSelectItemData idata = (UiSelectItemData)item.GetUserData();
        // A locked entry plays the locked clip and clears the selection instead of being selected;
        // without a locked clip, it is selected normally.
        if (idata._Locked && _LockedVO != null)
        {
            SnChannel.Play(_LockedVO, "VO_Pool", true, null);
            SetSelectedItem(null);
            return;
        }

        SelectItem(item);
    }

    public virtual void PlayIntro()
    {
        // The long intro plays only while the tutorial keyed by object name plus "_INTRO" is not
        // complete, then marks it complete; otherwise the short clip plays if set.
        if (_LongIntroVO != null && _LongIntroVO.Length > 0 && ProductData.TutorialComplete(gameObject.name + "_INTRO") == false)
        {
            SnChannel.Play(_LongIntroVO, "VO_Pool", 0, true, null);
            ProductData.AddTutorial(gameObject.name + "_INTRO");
        }
        else if (_IntroVO != null)
            SnChannel.Play(_IntroVO, "VO_Pool", true, null);
    }

    public override void Update()
    {
        // The first build waits until the subclass data and the common inventory are both ready.
        if (mItemInitialized == false && IsCurrentDataReady() && CommonInventoryData.pIsReady)
            ChangeCategory(mCategoryID, true);

        // With _DefaultFirstItem, the first entry is selected once its data is ready;
        // ChangeCategory resets the flag so this repeats per category.
        if (mItemInitialized && _DefaultFirstItem && mFirstItemProcessed == false)
        {
            UiItem i = FindItemAt(0);
            if (i != null)
            {
                UiSelectItemData idata = (UiSelectItemData)i.GetUserData();
                if (idata.pIsReady)
                {
                    ProcessSelected(i, 0);
                    mFirstItemProcessed = true;
                }
            }
        }
    }

    public virtual void UpdateSelectedWithCurrent()
    {
        UiItem currItem = null;
        // If several entries report current, the last one wins.
        foreach (UiItem i in mItems)
        {
            if (IsItemCurrent(i))
                currItem = i;
        }
        if (currItem != null)
            SelectItem(currItem);
    }

    public virtual void UnSelectItem()
    {
        if (mCurSelectedItem == null)
            return;

        // Reverses the cursor setup done in SelectItem.
        if(_UseIconCursor)
        {
            mCursorItem.SetInteractive(true);
            mMainUI.RemoveItem(mCursorItem);
            mCursorItem.DetachFromCursor();
        }

        if (_RemoveWhenSelected)
        {
            pViewChanged = true;
            // Returns the removed entry to the menu, resized and interactive again.
            AddOneItem(mCurSelectedItem);
        }
        mCurSelectedItem = null;
        mCursorItem = null;
    }

    public virtual void SelectItem(UiItem item)
    {
        // Unselecting first keeps at most one entry on the cursor or out of the list at a time.
        UnSelectItem();
        mCurSelectedItem = item;
        if (_RemoveWhenSelected)
        {
            mCursorItem = RemoveOneItem(item);
            pViewChanged = true;
        }
        else
            mCursorItem = item;

        if(_UseIconCursor)
        {
            // The cursor entry is added to the parent interface and follows the cursor without
            // taking clicks.
            mMainUI.AddItem(mCursorItem);
            mCursorItem.SetInteractive(false);
            mCursorItem.AttachToCursor(0f, 0f);
        }
    }

    private UiItem RemoveOneItem(UiItem item)
    {
        RemoveItem(item);
        return item;
    }
    private void AddOneItem(UiItem item)
    {
        AddItem(item);
        if (_WHSize > 0)
            item.SetScaleInPixels(_WHSize, _WHSize);
        item.SetPosition(0.0f, 0.0f);
        item.SetInteractive(true);
    }
    /// <summary>
    /// Default hooks: nothing is current, data is always ready, and the rest do nothing until a
    /// subclass overrides them.
    /// </summary>
    public virtual bool IsItemCurrent(UiItem item)
    {
        return false;
    }
    public virtual void SaveSelection()
    {
    }
    public virtual bool IsCurrentDataReady()
    {
        return true;
    }
    public virtual void LoadCurrentData(UiSelect mainUI)
    {
    }
    public virtual void OnItemLoaded(UiSelectItemData idata)
    {
    }
}
