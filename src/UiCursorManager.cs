using UnityEngine;

/// <summary>
/// Mouse cursor state (which cursor shows, whether it hides by itself after a while). A scene may
/// hold one (pCursorManager, an interface with the cursor items); the state is kept even without
/// one.
/// </summary>
public class UiCursorManager : UiInterface
{
	public const string		DEFAULT_CURSOR		= "Arrow";

	public float			mHideCursorTimer	= 0.0f;

	private static UiCursorManager	mInstance		= null;
	private static string	mDefaultCursor		= DEFAULT_CURSOR;
	private static string	mCursor				= DEFAULT_CURSOR;
	private static bool		mAutoHide			= false;
	private static bool		mHoverAutoHide		= false;

	public static UiCursorManager pCursorManager
	{
		get { return mInstance; }
	}

	public override void Awake()
	{
		base.Awake();
		mInstance = this;
	}

	public override void OnDestroy()
	{
		base.OnDestroy();
		if(mInstance == this)
			mInstance = null;
	}

	public static void SetAutoHide(bool t)
	{
		mAutoHide = t;
		if(mInstance != null)
			mInstance.mHideCursorTimer = 0.0f;
	}

	public static void SetHoverAutoHide(bool t)
	{
		mHoverAutoHide = t;
	}

	/// <summary>
	/// Shows the named cursor; setDefault also makes it the default one.
	/// </summary>
	public static void SetCursor(string name, bool setDefault)
	{
		mCursor = name;
		if(setDefault)
			mDefaultCursor = name;
	}

	/// <summary>
	/// Makes name (the arrow if none) the default cursor; showNow shows it at once.
	/// </summary>
	public static void SetDefaultCursor(string name = DEFAULT_CURSOR, bool showNow = true)
	{
		mDefaultCursor = name;
		if(showNow)
			mCursor = name;
	}
}
