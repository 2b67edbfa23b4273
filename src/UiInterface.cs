using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base of every screen/dialog: a component holding named items (UiItem trees), drawn through GUI
/// each frame as a group named after its GameObject, and turning presses on its items into
/// ProcessMousePress / ProcessMouseDown / ProcessClicked calls on the subclass.
///
/// How a scene builder declares an interface: add the component and set its inspector fields
/// before the GameObject wakes up (build it inactive, then activate it):
///   _ItemInfo   = new UiItemInfo[] { new UiItemInfo { _Name = "BtnPlay", _Type = UiItemType.BUTTON,
///                   _Text = "Play" }, new UiItemInfo { _Name = "TxtTitle", _Type = UiItemType.TEXT,
///                   _Visible = false, _Children = new UiItemInfo[] { ... } }, ... }
///   _Visible    (false = hidden at start), _Disabled, _NotInteractive, _Priority.
/// Awake builds one UiItem per entry (the class that _Type names) and then calls Initialize().
/// Menus (UiMenu, UiScrollMenu) are interfaces too and declare their starting items the same way.
/// </summary>
public class UiInterface : MonoBehaviour
{
	public UiItemInfo[]				_ItemInfo;
	public bool						_Visible			= true;
	public bool						_Disabled			= false;
	public bool						_NotInteractive		= false;
	public int						_Priority			= 0;

	/// <summary>The interface that alone takes input (null = all do).</summary>
	public static UiInterface		_GlobalExclusiveInt			= null;
	public static Texture2D			_GlobalExclusiveMaskTexture	= null;
	private static int				mInputProcessedFrame		= -1;

	protected List<UiItem>			mItems				= new List<UiItem>();
	protected UiMenu				mSelectedMenu		= null;

	private int						mGUIPass			= 0;
	private List<UiItem>			mPressedItems		= new List<UiItem>();

	#region Lifecycle

	public virtual void Awake()
	{
		mItems.Clear();
		if(_ItemInfo != null)
		{
			foreach(UiItemInfo info in _ItemInfo)
			{
				if(info != null)
					AddItem(UiItem.Create(info));
			}
		}
		Initialize();
	}

	/// <summary>
	/// Called once from Awake, after the items are built: subclasses look their items up here.
	/// </summary>
	public virtual void Initialize()
	{
	}

	/// <summary>
	/// The base has nothing left to do at start (items and Initialize ran in Awake).
	/// </summary>
	public virtual void Start()
	{
	}

	public virtual void Update()
	{
		for(int i = 0; i < mItems.Count; i++)
			mItems[i].UpdateItem();
	}

	public virtual void OnDestroy()
	{
		if(_GlobalExclusiveInt == this)
			SetExclusive();
	}

	#endregion

	#region Items

	/// <summary>
	/// First item of that name in the whole tree (top-level items and their children).
	/// </summary>
	public UiItem FindItem(string name)
	{
		foreach(UiItem item in mItems)
		{
			if(item.GetName() == name)
				return item;
			UiItem found = item.FindChildItem(name);
			if(found != null)
				return found;
		}
		return null;
	}

	public UiItem FindItemAt(int index)
	{
		if(index < 0 || index >= mItems.Count)
			return null;
		return mItems[index];
	}

	public int FindItemIndex(UiItem item)
	{
		return mItems.IndexOf(item);
	}

	public int GetNumItems()
	{
		return mItems.Count;
	}

	/// <summary>
	/// Adds a top-level item (taking it out of wherever it was).
	/// </summary>
	public virtual UiItem AddItem(UiItem item)
	{
		item.Detach();
		item.SetOwner(this);
		mItems.Add(item);
		return item;
	}

	public virtual void RemoveItem(UiItem item)
	{
		if(item != null && item.pInterface == this)
			item.Detach();
	}

	internal void DetachItem(UiItem item)
	{
		mItems.Remove(item);
		mPressedItems.Remove(item);
	}

	/// <summary>
	/// Deep copy of the template (same name, children copied) added to this interface.
	/// </summary>
	public UiItem DuplicateItem(UiItem template)
	{
		if(template == null)
			return null;
		return AddItem(template.Duplicate());
	}

	public UiItem DuplicateItem(string templateName)
	{
		return DuplicateItem(FindItem(templateName));
	}

	#endregion

	#region State

	/// <summary>
	/// Hiding the interface hides its current menu too (showing it leaves the menu to the interface).
	/// </summary>
	public virtual void SetVisibility(bool isVisible)
	{
		_Visible = isVisible;
		if(!isVisible && mSelectedMenu != null)
			mSelectedMenu.SetVisibility(false);
	}

	public bool IsVisible()
	{
		return _Visible;
	}

	/// <summary>
	/// Shows or hides the interface as a slide (no art: the slide ends at once, SlideInEnd/SlideOutEnd).
	/// </summary>
	public virtual void Show(bool t)
	{
		SetVisibility(t);
		if(t)
			SlideInEnd();
		else
			SlideOutEnd();
	}

	public void SetDisabled(bool t)
	{
		_Disabled = t;
	}

	public void Disable()
	{
		SetDisabled(true);
	}

	public void Enable()
	{
		SetDisabled(false);
	}

	public void SetInteractive(bool t)
	{
		_NotInteractive = !t;
	}

	public void SetPriority(int priority)
	{
		_Priority = priority;
	}

	/// <summary>
	/// The interface's current menu (one at a time: the one selected before is hidden).
	/// </summary>
	public virtual void SelectMenu(UiMenu menu)
	{
		if(mSelectedMenu != null && mSelectedMenu != menu)
			mSelectedMenu.SetVisibility(false);
		mSelectedMenu = menu;
	}

	public UiMenu GetSelectedMenu()
	{
		return mSelectedMenu;
	}

	#endregion

	#region Exclusive input

	/// <summary>
	/// Only ui takes input from now on (null: every interface does again); the others are masked
	/// with the mask texture.
	/// </summary>
	public static void SetExclusive(UiInterface ui = null, Texture2D maskTexture = null)
	{
		_GlobalExclusiveInt			= ui;
		_GlobalExclusiveMaskTexture	= ui != null ? maskTexture : null;
	}

	/// <summary>
	/// Masked with a plain colour instead (the host draws no mask).
	/// </summary>
	public static void SetExclusive(UiInterface ui, Color maskColor)
	{
		SetExclusive(ui);
	}

	/// <summary>
	/// The click of this frame has been handled: no other control starts a press from it.
	/// </summary>
	public static void MarkInputProcessed()
	{
		mInputProcessedFrame = Time.frameCount;
	}

	protected virtual bool IsMasked()
	{
		return _GlobalExclusiveInt != null && _GlobalExclusiveInt != this;
	}

	protected virtual bool IsInputEnabled()
	{
		return !_Disabled && !_NotInteractive && !IsMasked();
	}

	protected virtual bool IsDrawn()
	{
		return _Visible;
	}

	#endregion

	#region Events for subclasses (the base interface has nothing to do for them)

	public virtual void ProcessClicked(UiItem item)
	{
	}

	public virtual void ProcessMouseDown(UiItem item)
	{
	}

	public virtual void ProcessMousePress(UiItem item)
	{
	}

	public virtual void ProcessHoverExit(UiItem item)
	{
	}

	public virtual void ProcessEditChanged(string text)
	{
	}

	public virtual void ProcessFocusLost(UiItem item, bool enterHit)
	{
	}

	public virtual void OnSliderChanged(UiSliderBar item, float newVal)
	{
	}

	public virtual void OnAnimEnd(UiAnim2D item, int animIdx)
	{
	}

	public virtual void EndMoveTo(UiItem item)
	{
	}

	public virtual void EndScaleTo(UiItem item)
	{
	}

	public virtual void SlideInEnd()
	{
	}

	public virtual void SlideOutEnd()
	{
	}

	#endregion

	#region Drawing and input

	public void OnGUI()
	{
		mGUIPass++;
		if(IsDrawn())
			DrawGUI();

		// A pressed item that is no longer pressable (hidden, disabled, masked) lost the press.
		for(int i = mPressedItems.Count - 1; i >= 0; i--)
		{
			UiItem item = mPressedItems[i];
			if(item.mDrawnPass != mGUIPass)
			{
				item.mPressed = false;
				mPressedItems.RemoveAt(i);
				ProcessHoverExit(item);
			}
		}
	}

	/// <summary>
	/// One GUI group named after the GameObject, one row per visible item (children below their
	/// parent), everything disabled when the interface takes no input.
	/// </summary>
	protected virtual void DrawGUI()
	{
		bool wasEnabled = GUI.enabled;
		GUI.BeginGroup(new Rect(0, 0, Screen.width, Screen.height), gameObject.name);
		float y = 0;
		bool inputEnabled = IsInputEnabled();
		foreach(UiItem item in GetItemsToDraw())
			DrawItemTree(item, 0, inputEnabled, ref y);
		GUI.EndGroup();
		GUI.enabled = wasEnabled;
	}

	protected virtual IEnumerable<UiItem> GetItemsToDraw()
	{
		return mItems.ToArray();
	}

	private void DrawItemTree(UiItem item, int depth, bool inputEnabled, ref float y)
	{
		if(!item.IsVisible())
			return;
		item.DrawItem(this, new Rect(10 + depth * 20, y, 300, 30), inputEnabled);
		y += 32;
		bool childInput = inputEnabled && !item.pIsDisabled;
		foreach(UiItem child in item.pChildren.ToArray())
			DrawItemTree(child, depth + 1, childInput, ref y);
	}

	/// <summary>
	/// Called by an interactive item as it is drawn: down = its RepeatButton is held this frame.
	/// </summary>
	internal void OnItemInput(UiItem item, bool down)
	{
		if(!GUI.enabled)
			return;
		item.mDrawnPass = mGUIPass;
		if(down)
		{
			if(!item.mPressed)
			{
				if(mInputProcessedFrame == Time.frameCount)
					return;
				item.mPressed = true;
				mPressedItems.Add(item);
				ProcessMousePress(item);
			}
			ProcessMouseDown(item);
		}
		else if(item.mPressed)
		{
			item.mPressed = false;
			mPressedItems.Remove(item);
			item.OnClicked();
			ProcessClicked(item);
		}
	}

	#endregion
}
