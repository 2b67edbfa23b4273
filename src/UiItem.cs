using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One item of an interface (button, text, image, edit box ...): a plain object, not a component.
/// How a scene builder declares items: it does not create UiItems; it fills the interface's
/// (or menu's) inspector array `_ItemInfo` with UiItemInfo entries (_Name, _Type = UiItemType kind,
/// _Text/_TextID, _Bitmap, _Visible, _Disabled, _Interactive, _IsUp, _MaxNumCharacters, _Children).
/// The interface builds one UiItem of the matching class per entry in Awake; mItemInfo points to
/// that entry.
/// </summary>
public class UiItem
{
	public UiItemInfo		mItemInfo;
	public bool				mForceUpdate		= false;

	protected string		mName;
	protected string		mText;
	protected Texture		mTexture;
	protected bool			mVisible;
	protected bool			mDisabled;
	protected bool			mInteractive;
	protected Vector2		mPosition;
	protected Vector2		mScale				= Vector2.one;
	protected Vector2		mScaleInPixels;
	protected int			mPriority;
	protected bool			mCenterReg;
	protected string		mToolTipText;
	protected UiItemState	mState				= UiItemState.NORMAL;
	protected UiItemUserData mUserData;
	protected int			mUserDataInt;
	protected List<UiItem>	mChildren			= new List<UiItem>();
	protected UiItem		mParent;
	protected UiInterface	mInterface;

	// Tweens of position and scale (MoveTo, ScaleTo), run by UpdateItem; the colour is kept.
	private Vector2			mMoveFrom, mMoveTo, mScaleFrom, mScaleTo;
	private float			mMoveTime, mMoveTimer = -1, mScaleTime, mScaleTimer = -1;
	private Color			mColor				= Color.white;
	// The item's offset from the pointer while it follows it (AttachToCursor); null when it does not.
	private Vector2?		mCursorOffset;

	// Input bookkeeping of the interface that draws this item.
	internal bool			mPressed;
	internal int			mDrawnPass			= -1;

	public UiItem(UiItemInfo info)
	{
		mItemInfo		= info;
		mName			= info._Name;
		mText			= info._Text;
		if(info._TextID != 0)
			SetTextByID(info._TextID, info._Text);
		mTexture		= info._Bitmap;
		mVisible		= info._Visible;
		mDisabled		= info._Disabled;
		mInteractive	= info._Interactive;
		mPosition		= info._Position;
		mPriority		= info._Priority;
		if(info._Children != null)
		{
			foreach(UiItemInfo childInfo in info._Children)
			{
				if(childInfo != null)
					AddChildItem(Create(childInfo));
			}
		}
	}

	public UiItem()
		: this(new UiItemInfo())
	{
	}

	public UiItem(Texture texture, float x, float y, int priority = 0)
		: this(new UiItemInfo { _Bitmap = texture, _Position = new Vector2(x, y), _Priority = priority })
	{
	}

	/// <summary>
	/// Builds the item of the class that the declared kind names, with its children.
	/// </summary>
	public static UiItem Create(UiItemInfo info)
	{
		switch(info._Type)
		{
		case UiItemType.BUTTON:			return new UiButton(info);
		case UiItemType.TOGGLEBUTTON:	return new UiToggleButton(info);
		case UiItemType.TEXT:			return new UiText(info);
		case UiItemType.EDITBOX:		return new UiEditBox(info);
		case UiItemType.PASSWORDBOX:	return new UiPasswordBox(info);
		case UiItemType.SLIDERBAR:		return new UiSliderBar(info);
		case UiItemType.ANIM2D:			return new UiAnim2D(info);
		default:						return new UiItem(info);
		}
	}

	/// <summary>
	/// Deep copy of this item and its children (same class, same name, no owner yet).
	/// </summary>
	public virtual UiItem Duplicate()
	{
		UiItem copy		= (UiItem)MemberwiseClone();
		copy.mItemInfo	= mItemInfo.Clone();
		copy.mParent	= null;
		copy.mInterface	= null;
		copy.mPressed	= false;
		copy.mDrawnPass	= -1;
		copy.mChildren	= new List<UiItem>();
		foreach(UiItem child in mChildren)
			copy.AddChildItem(child.Duplicate());
		return copy;
	}

	#region Tree

	public UiInterface pInterface
	{
		get
		{
			if(mParent != null)
				return mParent.pInterface;
			return mInterface;
		}
	}

	internal void SetOwner(UiInterface ui)
	{
		mInterface = ui;
	}

	/// <summary>
	/// Takes the item out of the interface list or parent item it is in.
	/// </summary>
	internal void Detach()
	{
		if(mParent != null)
		{
			mParent.mChildren.Remove(this);
			mParent = null;
		}
		if(mInterface != null)
		{
			mInterface.DetachItem(this);
			mInterface = null;
		}
	}

	public void AddChildItem(UiItem item)
	{
		item.Detach();
		item.mParent = this;
		mChildren.Add(item);
	}

	public UiItem GetParentItem()
	{
		return mParent;
	}

	public int GetNumChildren()
	{
		return mChildren.Count;
	}

	public UiItem FindChildItemAt(int index)
	{
		if(index < 0 || index >= mChildren.Count)
			return null;
		return mChildren[index];
	}

	public int FindChildItemIndex(UiItem item)
	{
		return mChildren.IndexOf(item);
	}

	/// <summary>
	/// Searches the children, then their children, for the first item of that name.
	/// </summary>
	public UiItem FindChildItem(string name)
	{
		foreach(UiItem child in mChildren)
		{
			if(child.mName == name)
				return child;
		}
		foreach(UiItem child in mChildren)
		{
			UiItem found = child.FindChildItem(name);
			if(found != null)
				return found;
		}
		return null;
	}

	internal bool pIsDisabled
	{
		get { return mDisabled; }
	}

	internal List<UiItem> pChildren
	{
		get { return mChildren; }
	}

	#endregion

	#region State

	public string GetName()
	{
		return mName;
	}

	public void SetName(string name)
	{
		mName = name;
	}

	public virtual string GetText()
	{
		return mText;
	}

	public virtual void SetText(string text)
	{
		mText = text;
	}

	/// <summary>
	/// Text from the string table by ID, defaultText where the table has none.
	/// </summary>
	public void SetTextByID(int id, string defaultText)
	{
		LocaleString str = new LocaleString(defaultText);
		str._ID = id;
		SetText(str.GetLocalizedString());
	}

	public Texture GetTexture()
	{
		return mTexture;
	}

	public void SetTexture(Texture texture)
	{
		mTexture = texture;
		mItemInfo._Bitmap = texture;
	}

	/// <summary>
	/// Texture loaded from a content path through RsResourceManager (a frame later); an empty URL
	/// leaves the item without a texture.
	/// </summary>
	public void SetTextureFromURL(string url)
	{
		SetTexture(null);
		if(string.IsNullOrEmpty(url))
			return;
		RsResourceManager.Load(url, (string inURL, RsResourceLoadEvent inEvent, float inProgress, object inObject) =>
		{
			if(inEvent == RsResourceLoadEvent.COMPLETE)
				SetTexture(inObject as Texture);
		});
	}

	public bool IsVisible()
	{
		return mVisible;
	}

	public virtual void SetVisibility(bool isVisible)
	{
		mVisible = isVisible;
	}

	public void SetDisabled(bool isDisabled)
	{
		mDisabled = isDisabled;
	}

	public void Disable()
	{
		SetDisabled(true);
	}

	public void Enable()
	{
		SetDisabled(false);
	}

	public bool IsInteractive()
	{
		return mInteractive;
	}

	public void SetInteractive(bool t)
	{
		mInteractive = t;
	}

	public void SetState(UiItemState state, bool t)
	{
		mState = t ? state : UiItemState.NORMAL;
	}

	public UiItemUserData GetUserData()
	{
		return mUserData;
	}

	public void SetUserData(UiItemUserData userData)
	{
		mUserData = userData;
		if(userData != null)
			userData._Item = this;
	}

	public int GetUserDataInt()
	{
		return mUserDataInt;
	}

	public void SetUserDataInt(int data)
	{
		mUserDataInt = data;
	}

	public void SetToolTipText(string text)
	{
		mToolTipText = text;
	}

	/// <summary>
	/// Tool tip text of the item (skin and offset are drawing details the host does not use).
	/// </summary>
	public void SetToolTip(string text, GUISkin skin, int offsetX, int offsetY)
	{
		mToolTipText = text;
	}

	public void SetCenterReg(bool t)
	{
		mCenterReg = t;
	}

	public bool IsMobilePlatform()
	{
		return Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer;
	}

	#endregion

	#region Placement

	public Vector2 GetPosition()
	{
		return mPosition;
	}

	public void SetPosition(float x, float y)
	{
		mPosition = new Vector2(x, y);
	}

	public int GetPriority()
	{
		return mPriority;
	}

	public Vector2 GetScale()
	{
		return mScale;
	}

	public void SetScale(float x, float y)
	{
		mScale = new Vector2(x, y);
	}

	/// <summary>
	/// Size of the item in pixels (the host draws rows of a fixed size, so it is only kept).
	/// </summary>
	public void SetScaleInPixels(float width, float height)
	{
		mScaleInPixels = new Vector2(width, height);
	}

	/// <summary>
	/// The place the item is declared at (no anchors in the host's layout).
	/// </summary>
	public Vector2 GetAnchorOffset()
	{
		return mItemInfo._Position;
	}

	public Vector2 GetScreenPosition()
	{
		return mParent != null ? mParent.GetScreenPosition() + mPosition : mPosition;
	}

	public void MoveTo(Vector2 pos, float time)
	{
		MoveTo(mPosition, pos, time);
	}

	/// <summary>
	/// Moves the item in the given seconds; the interface hears EndMoveTo when it is there.
	/// </summary>
	public void MoveTo(Vector2 from, Vector2 to, float time)
	{
		mMoveFrom = from;
		mMoveTo = to;
		mMoveTime = time;
		mMoveTimer = 0;
		mPosition = from;
	}

	public void StopMoveTo()
	{
		mMoveTimer = -1;
	}

	public void ScaleTo(Vector2 from, Vector2 to, float time)
	{
		mScaleFrom = from;
		mScaleTo = to;
		mScaleTime = time;
		mScaleTimer = 0;
		mScale = from;
	}

	public void ColorBlendTo(Color from, Color to, int frames)
	{
		mColor = to;
	}

	public void AttachToCursor(float offsetX, float offsetY)
	{
		mCursorOffset = new Vector2(offsetX, offsetY);
	}

	public void DetachFromCursor()
	{
		mCursorOffset = null;
	}

	#endregion

	#region Drawing (called from UiInterface.OnGUI)

	/// <summary>
	/// Per-frame work of the item kind (animations); the interface calls it from Update.
	/// </summary>
	public virtual void UpdateItem()
	{
		if(mCursorOffset.HasValue)
			mPosition = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y) + mCursorOffset.Value;
		if(Tween(ref mMoveTimer, mMoveTime, mMoveFrom, mMoveTo, ref mPosition))
			pInterface.EndMoveTo(this);
		if(Tween(ref mScaleTimer, mScaleTime, mScaleFrom, mScaleTo, ref mScale))
			pInterface.EndScaleTo(this);
		foreach(UiItem child in mChildren.ToArray())
			child.UpdateItem();
	}

	/// <summary>
	/// One frame of a running tween (timer -1 = none); true when it ended and there is an interface to tell.
	/// </summary>
	private bool Tween(ref float timer, float time, Vector2 from, Vector2 to, ref Vector2 value)
	{
		if(timer < 0)
			return false;
		timer += Time.deltaTime;
		value = Vector2.Lerp(from, to, time > 0 ? timer / time : 1);
		if(timer < time)
			return false;
		timer = -1;
		return pInterface != null;
	}

	/// <summary>
	/// Draws the item as one GUI control named after it: RepeatButton when interactive (the
	/// interface turns pressed/released into its Process* calls), Label otherwise.
	/// </summary>
	public virtual void DrawItem(UiInterface ui, Rect rect, bool inputEnabled)
	{
		GUI.enabled = inputEnabled && !mDisabled;
		GUI.SetNextControlName(mName);
		if(mInteractive)
			ui.OnItemInput(this, GUI.RepeatButton(rect, GetDrawnText()));
		else
			GUI.Label(rect, GetDrawnText());
	}

	protected virtual string GetDrawnText()
	{
		return mText ?? string.Empty;
	}

	/// <summary>
	/// A press was released on the item, just before the interface hears of the click.
	/// </summary>
	internal virtual void OnClicked()
	{
	}

	#endregion
}
