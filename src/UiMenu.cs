using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A list of items (a page of them at a time) beside an interface: a component on the interface's
/// GameObject (or a child of it). Its items are declared like an interface's (_ItemInfo) or added
/// at run time (AddItem, usually a DuplicateItem of a template of the parent interface). A click
/// on one of its items selects it (ProcessSelected) and is passed on to the parent interface; a
/// row's own plain button (Buy, Accept, Details) is passed on only.
/// Scene data: _ItemInfo, _Visible, _NumItemsPerPage (0 = all items on one page).
/// </summary>
public class UiMenu : UiInterface, ITouchCallback
{
	public int					_NumItemsPerPage	= 0;

	protected UiInterface		mParentInterface	= null;
	protected UiItem			mSelectedItem		= null;
	protected int				mTopItemIdx			= 0;

	public bool pViewChanged { get; set; }

	public override void Initialize()
	{
		Initialize(FindParentInterface());
	}

	public virtual void Initialize(UiInterface parentInt)
	{
		mParentInterface	= parentInt;
	}

	UiInterface FindParentInterface()
	{
		foreach(UiInterface ui in GetComponents<UiInterface>())
		{
			if(!(ui is UiMenu))
				return ui;
		}
		if(transform.parent != null)
			return transform.parent.GetComponent<UiInterface>();
		return null;
	}

	public override void Start()
	{
		base.Start();
		if(mParentInterface == null)
			mParentInterface = FindParentInterface();
	}

	#region Items

	public void ClearItems()
	{
		foreach(UiItem item in mItems.ToArray())
			item.Detach();
		mSelectedItem	= null;
		mTopItemIdx		= 0;
		pViewChanged	= true;
	}

	public override void RemoveItem(UiItem item)
	{
		base.RemoveItem(item);
		if(mSelectedItem == item)
			mSelectedItem = null;
		if(mTopItemIdx > 0 && mTopItemIdx >= mItems.Count)
			SetTopItemIdx(mItems.Count - 1);
		pViewChanged = true;
	}

	public UiItem GetSelectedItem()
	{
		return mSelectedItem;
	}

	public int GetSelectedItemIndex()
	{
		return mItems.IndexOf(mSelectedItem);
	}

	public void SetSelectedItem(UiItem item)
	{
		if(mSelectedItem != null)
			mSelectedItem.SetState(UiItemState.SELECTED, false);
		mSelectedItem = item;
		if(mSelectedItem != null)
			mSelectedItem.SetState(UiItemState.SELECTED, true);
	}

	#endregion

	#region Pages

	public int GetNumItemsPerPage()
	{
		return _NumItemsPerPage > 0 ? _NumItemsPerPage : mItems.Count;
	}

	public int GetTopItemIdx()
	{
		return mTopItemIdx;
	}

	public void SetTopItemIdx(int idx)
	{
		int last = mItems.Count - GetNumItemsPerPage();
		if(idx > last)
			idx = last;
		if(idx < 0)
			idx = 0;
		mTopItemIdx		= idx;
		pViewChanged	= true;
		LoadItemsInView();
	}

	/// <summary>
	/// While the menu is drawn, the items on its page go to LoadItem each frame: they load lazily
	/// and try again until what they need (a list, a name) is ready.
	/// </summary>
	public override void Update()
	{
		base.Update();
		if(IsDrawn())
			LoadItemsInView();
	}

	/// <summary>
	/// Gives each item on the current page to LoadItem (subclasses fill items lazily there).
	/// </summary>
	public virtual void LoadItemsInView()
	{
		foreach(UiItem item in GetItemsToDraw())
			LoadItem(item);
	}

	/// <summary>
	/// An item came into view; the base menu has nothing to load for it.
	/// </summary>
	public virtual void LoadItem(UiItem item)
	{
	}

	/// <summary>
	/// The page moved (dir: direction); the base menu only notes that the view changed.
	/// </summary>
	public virtual void OnScrolled(float dir)
	{
		pViewChanged = true;
	}

	protected override IEnumerable<UiItem> GetItemsToDraw()
	{
		int count = GetNumItemsPerPage();
		List<UiItem> items = new List<UiItem>();
		for(int i = mTopItemIdx; i < mItems.Count && i < mTopItemIdx + count; i++)
			items.Add(mItems[i]);
		return items;
	}

	#endregion

	#region Input

	public virtual void ProcessSelected(UiItem item, int idx)
	{
		SetSelectedItem(item);
	}

	/// <summary>
	/// Index of the top-level item that is item or holds it.
	/// </summary>
	int GetTopLevelIndex(UiItem item)
	{
		while(item != null && item.GetParentItem() != null)
			item = item.GetParentItem();
		return mItems.IndexOf(item);
	}

	public override void ProcessClicked(UiItem item)
	{
		base.ProcessClicked(item);
		int idx = GetTopLevelIndex(item);
		if(idx >= 0 && (item.GetParentItem() == null || item.GetType() != typeof(UiButton)))
			ProcessSelected(item, idx);
		if(mParentInterface != null)
			mParentInterface.ProcessClicked(item);
	}

	public override void ProcessMousePress(UiItem item)
	{
		base.ProcessMousePress(item);
		if(mParentInterface != null)
			mParentInterface.ProcessMousePress(item);
	}

	public override void ProcessMouseDown(UiItem item)
	{
		base.ProcessMouseDown(item);
		if(mParentInterface != null)
			mParentInterface.ProcessMouseDown(item);
	}

	public override void ProcessHoverExit(UiItem item)
	{
		base.ProcessHoverExit(item);
		if(mParentInterface != null)
			mParentInterface.ProcessHoverExit(item);
	}

	protected override bool IsMasked()
	{
		return base.IsMasked() && (mParentInterface == null || _GlobalExclusiveInt != mParentInterface);
	}

	protected override bool IsInputEnabled()
	{
		return base.IsInputEnabled() && (mParentInterface == null || (!mParentInterface._Disabled && !mParentInterface._NotInteractive));
	}

	protected override bool IsDrawn()
	{
		return _Visible && (mParentInterface == null || (mParentInterface._Visible && mParentInterface.enabled));
	}

	#endregion

	#region Drawing

	protected override void DrawGUI()
	{
		MenuOnGUI();
	}

	/// <summary>
	/// Draws the current page of the menu (a GUI group named after the GameObject).
	/// </summary>
	public virtual void MenuOnGUI()
	{
		base.DrawGUI();
	}

	#endregion
}
