/*
 * A lesson menu that registers itself as a static singleton in Awake and clears it in OnDestroy.
 * GoToStore opens the store and hides and disables this menu, OnIAPClosed brings it back, and
 * IsLessonUnlocked maps a level to the purchase state of its lesson table.
 */
using UnityEngine;

public class UiCycleLessonMB : UiLessonMB
{
	/// <summary>
	/// Set in Awake, so the last instance to wake is the one returned.
	/// </summary>
	static private UiCycleLessonMB mInstance = null;

	//////////////////////////////////////////////////////////
	// Properties ////////////////////////////////////////////

	static public UiCycleLessonMB pInstance
	{
		get { return mInstance; }
	}

	//////////////////////////////////////////////////////////
	// Virtual Functions /////////////////////////////////////

	public override void Awake()
	{
		base.Awake ();
		mInstance = this;
	}

	override public void Initialize()
	{
		base.Initialize ();
	}

	public void GoToStore()
	{
		CycleGameManager.pInstance.PopUpStore (gameObject);
		SetDisabled (true);
		SetVisibility (false);
	}

	public void OnCycleInventoryClose ()
	{
		CycleGameManager.pInstance.ShowInventory (false);
	}

	void OnIAPClosed()
	{
		SetDisabled (false);
		SetVisibility (true);
	}

	/// <summary>
	/// Walks every packet row and then every level in that row's lesson table. It returns the
	/// purchase state of the first lesson table that holds inLevelID, or false if no table holds
	/// it.
	/// </summary>
	public bool IsLessonUnlocked(int inLevelID)
	{
		UtTable packTbl = GetPacketTable ();
		int subPackRC = packTbl.GetRecordCount ();
		for (int i=0; i<subPackRC; i++) {
			string lessonTableID = packTbl.GetValue<string>(packTbl.GetFieldIndex ("tfLessonTable"), i);
			UtTable lessonTable = GameSettings.pInstance.GetLessonTable( lessonTableID );
			
			int lessonCount = lessonTable.GetRecordCount();
			for (int j=0; j<lessonCount; j++){	
				int levID = lessonTable.GetValue<int>(lessonTable.GetFieldIndex ("tfLevelID"), j);
				if(levID == inLevelID )
				{
					return CommonInventoryDataOffline.pInstance.IsItemPurchased(lessonTableID);
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Clears the inherited references and the singleton, so pInstance returns null once the menu
	/// is destroyed.
	/// </summary>
	override public void OnDestroy()
	{
		base.OnDestroy ();
		_LockTexture = null;
		_TheCube = null;
		_GameMsgObject = null;
		_WaitUI = null;
		_IntroPacket = null;
		_IntroLevel = null;
		_IntroDiffculity = null;
		mInstance = null;
	}
}
