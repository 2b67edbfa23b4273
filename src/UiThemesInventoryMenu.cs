using UnityEngine;

/// <summary>
/// Handles the backgrounds screens under the store inventory tab.
/// </summary>
public class UiThemesInventoryMenu : UiSelectMenu {
	
	/// <summary>
	/// -1 means no theme chosen yet, and is also the default when the saved key is absent.
	/// </summary>
	int mLastSelectedId = -1;
	
	/// <summary>
	/// The category ID in the themes.xml.
	/// </summary>
	public int _CategoryID = 0;
	
	//Pair data for background hand in hand with challenges
	public int _PairDataID = 12345;
	public string _LastSelectedItemDataPairKey;
	
	private PairData mLastSelectedPairData = null;
	private bool mSavePending = false;
	
	public static UiThemesInventoryMenu pInstance
	{
		get
		{
			return mInstance;
		}
	}
	//Instance of this class
	private static UiThemesInventoryMenu mInstance;
	
	/// <summary>
	/// Load the last selected theme.
	/// </summary>
	public override void Start()
	{
		base.Start();
		PairData.Load(_PairDataID, PairDataLoaded, null, false);
	}
	
	/// <summary>
	/// Restart the menu every time a background has been unlocked.
	/// </summary>
	public void ReStart()
	{
		PairData.Load(_PairDataID, PairDataLoaded, null, false);
	}
	
	public override void Awake()
	{
		base.Awake();
		// The last instance to wake becomes pInstance; nothing clears it on destroy.
		mInstance = this;	
	}
	
	public override void Initialize(UiInterface parentInt)
	{
		//Set the category ID to only display a certain theme menu background-slidebar.
		mCategoryID = _CategoryID;
		
		base.Initialize(parentInt);
	}
	
	/// <summary>
	/// Selects the theme in this inventory.
	/// </summary>
	public override void SelectItem(UiItem item)
	{
		base.SelectItem(item);
		
		if (mSelectedItem == null)
			return;
		
		// Assumes every selectable item carries UiSelectItemData; other user data makes the cast
		// throw.
		UiSelectItemData sid = (UiSelectItemData) mSelectedItem.GetUserData();
		mLastSelectedId = sid._ItemID;
		
		UnlockTheme(mLastSelectedId);
		
	}
	
	public void UnlockTheme(int inTrackid)
	{
		mLastSelectedId = inTrackid;
		// Saving needs the pair data to have loaded first; before that, or after a failed load,
		// mLastSelectedPairData is null and PairDataLoaded saves the theme once the data is in.
		if (mLastSelectedPairData == null)
			mSavePending = true;
		else
			SaveLastSelectedItemData();
	}
	
	public void PairDataLoaded(PairData pData, object inUserData)
	{
		// Stored even when null, so a failed load leaves later saves pending until the next load.
		mLastSelectedPairData = pData;
		
		if(pData == null)
		{
			UtDebug.LogError("Pairdata is null");
			return;
		}
		
		// A theme chosen before the data loaded is saved now instead of being replaced by the
		// saved one.
		if (mSavePending)
		{
			mSavePending = false;
			SaveLastSelectedItemData();
		}
		else
			mLastSelectedId = mLastSelectedPairData.GetIntValue(_LastSelectedItemDataPairKey, -1);
	}
	
	private void SaveLastSelectedItemData()
    {
        // The id is stored as text and read back with GetIntValue.
        mLastSelectedPairData.SetValue(_LastSelectedItemDataPairKey, mLastSelectedId.ToString());
        PairData.Save(_PairDataID, null);
    }
}
