/*
 * Drives a three-step lesson picker for packet, level and difficulty, built from a lesson XML
 * whose tables chain into each other: the subject row names the packet table, each packet row
 * names its level table, and tnGamePlay supplies the difficulty rows. Update requests the XML once
 * the locale table is ready. AssetBundleReady parses it, loads the menu bundle, and on that second
 * completion restores or resets the picks, fills the packet menu and sets mMenuReady. Menu
 * switches go through the info cube, which closes, spins and reopens before the next menu shows.
 * The three child menus register themselves here and report picks to SelectedPacket, SelectedLevel
 * and SelectedDiff. SelectionDone copies the picks into CmLessonData and sends OnLessonMenuDone to
 * _GameMsgObject.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UiLessonMB : UiInterface
{
	public GameObject _GameMsgObject;
	public Texture _LockTexture;
	public AudioClip _MembersOnlyVo;
	public Texture2D _CheckedTexure;
	public Texture2D _UnCheckedTexure;
	public Vector2[] _CheckMarkOffsets;
	public UiLessonMBLoading _WaitUI;
	public AudioClip _IntroPacket;
	public AudioClip _IntroLevel;
	public AudioClip _IntroDiffculity;
	public string _LessonResName = "RS_CONTENT/TbZapperLessons.xml";
	public static bool mIntroPlayedLevel = false;
	public static bool mIntroPlayedDiff = false;
	public static bool mIntroPlayedPacket = false;

	/// <summary>
	/// Level toggle that ProcessClicked last found pressed; a click on a different item pops it
	/// back up and clears it.
	/// </summary>
	private UiItem LastSelectedItem;
	/// <summary>
	/// Packet items in table order, so index i matches packet record i; Update lights medals by
	/// this index.
	/// </summary>
	private List<UiItem> PacketList = new List<UiItem>();
	private List<UiItem> LessonList = new List<UiItem>();

	[NonSerialized]
	public UiLessonMBScrollMenu mPacketMenu;
	[NonSerialized]
	public UiLessonMBLevelMenu mLevelSelect;
	[NonSerialized]
	public UiLessonMBDiffMenu mDiffSelect;

	public ObInfoCube _TheCube;
	public AudioClip _BackgroundMusic;

	public LocaleString _BuyLessonsByGems;

	/// <summary>
	/// Row indices: mCurSubject picks the tnSubjectList row, mCurPacket the packet-table row,
	/// mCurLevel the level-table row and mDifficultyLevel the tnGamePlay row.
	/// </summary>
	private int mCurSubject;
	public int mCurPacket;
	public int mCurLevel;
	protected int mDifficultyLevel;

	public int mCurHSLevelID;

	protected UiButton mBack;
	protected UiButton mDone;
	protected UiButton mNext;
	protected UiButton mPrev;

	// xml table objects
	private UtTable mActivityTable;
	private UtTable mSubjectTable;
	private UtTable mPacketTable;
	private UtTable mLessonTable;
	private UtTable mDifficultyTable;
	private UtTableXMLReader mLessonFile;

	// activity info
	private string mCaptureFile;
	private string mActName;
	private int mMinQuestionsPerRound ;

	//button switches
	public Boolean _UseNextBtn = false;
	public Boolean _UsePrevBtnToClose = false;
	/// <summary>
	/// True means the level or difficulty list must be rebuilt for a new packet or level before the
	/// Next button shows it.
	/// </summary>
	private bool mReloadLevel = true, mReloadDiff = true;
	/// <summary>
	/// Set by Show; Update consumes it once, after both the lesson data and the cube intro are
	/// ready, to open the packet menu.
	/// </summary>
	private bool mInitializeMenu = true;
	private UiItem mLoadingGears;
	private UiGenericDB mGenericDB;

	//title
	private UiItem mLessonTitle;
	private UiItem mLevelTitle;
	private UiItem mDiffTitle;

	/// <summary>
	/// mCubeReady is set by OnCubeReady when the intro ends, mMenuReady by AssetBundleReady after
	/// the menu bundle loads; Update waits for both.
	/// </summary>
	private bool mCubeReady;
	private bool mMenuReady;

	/// <summary>
	/// Called before the cube closes so no title or navigation button stays on screen during the
	/// spin; UpdateMenuBtnState shows the right ones after it reopens.
	/// </summary>
	private void HideAllBtns()
	{
		mLessonTitle.SetVisibility(false);
		mLevelTitle.SetVisibility(false);
		mDiffTitle.SetVisibility(false);

		if (mDone != null)
		{
			mDone.SetVisibility(false);
		}

		if (mNext != null)
		{
			mNext.SetVisibility(false);
		}

		mPrev.SetVisibility(false);
		mBack.SetVisibility(false);
	}

	/// <summary>
	/// Shows the title of whichever child menu is now selected plus the back button, and the done
	/// button only when _UseNextBtn is set.
	/// </summary>
	private void UpdateMenuBtnState(UiMenu um)
	{
		if (um == mPacketMenu)
		{
			{
				// The loading gear and the achievement request happen only when online and the
				// achievement object exists; Update later lights medals from the result and
				// removes the gear.
				if (Application.internetReachability != NetworkReachability.NotReachable && GameSettings.pInstance.pUserAchievement)
				{
					GameSettings.pInstance.InitializeLoadingGear();
					GameSettings.pInstance.GetUserAchieveMents();
				}
			}
			mLessonTitle.SetVisibility(true);
		}
		else if (um == mLevelSelect)
		{
			mLevelTitle.SetVisibility(true);
		}
		else if (um == mDiffSelect)
		{
			mDiffTitle.SetVisibility(true);
		}

		if (_UseNextBtn)
		{
			mDone.SetVisibility(true);
		}

		mBack.SetVisibility(true);
	}

	/// <summary>
	/// InitPacketMenu runs on every show and hide once the menu is ready; before that the lesson XML
	/// is still loading and AssetBundleReady builds the packet menu itself.
	/// </summary>
	public override void SetVisibility(bool t)
	{
		base.SetVisibility(t);
		if (mMenuReady)
			InitPacketMenu();

		_TheCube.gameObject.SetActive(t);

		// Music runs only when a clip is assigned: looped in the Music_Pool pool on show, with the
		// whole pool stopped on hide.
		if (_BackgroundMusic != null)
		{
			if (t)
			{
				// play background music
				SnIChannel channel = SnChannel.Play(_BackgroundMusic, "Music_Pool", 0, true);
				channel.pLoop = true;
			}
			else
			{
				// stop
				SnChannel.StopPool("Music_Pool");
			}
		}
	}

	//--------------------------------------------------------------------------------------------
	public override void Update()
	{
		base.Update();

		// Every frame forces all packet toggles back up, so a packet button never stays shown as
		// pressed.
		for (int i = 0; i < PacketList.Count; i++)
		{
			if ((((UiToggleButton)PacketList[i]).IsUp()) == false)
			{
				((UiToggleButton)PacketList[i]).SetStateUp(true);
			}
		}

		//Performance Acheivements
		UserAchieveMents userAchievement = GameSettings.pInstance.pUserAchievement;
		if (userAchievement)											// if local achievement object is created 
		{
			if ((Application.internetReachability != NetworkReachability.NotReachable))	//if Net is available
			{
				if (userAchievement.IsAchieveMentListReady && mMenuReady)				//S, if local achievement list is ready 
				{
					// Medal groups 5 to 12 map to PacketList entries 0 to 7 (the packet table's eight
					// records, built once the menu is ready). Group 7, for example, lights PacketList[2].
					for (int groupIndex = 5; groupIndex <= 12; groupIndex++)	//K12 packet group has Index range from 5 to 12
					{
						for (int itemIndex = 0; itemIndex < userAchievement._AchGrp[groupIndex]._Info.Length; itemIndex++)
						{
							if (userAchievement._AchGrp[groupIndex]._Info[itemIndex]._IsOfTypeAchievement)
							{
								if (userAchievement._AchGrp[groupIndex]._Info[itemIndex]._IsAchievementCompleted)
								{
									PacketList[groupIndex - 5].FindChildItem("Medal").SetVisibility(true);

								}
							}
						}
					}
					// The gear is destroyed after the medal pass, which repeats each frame while
					// the list is ready and the menu is built.
					GameSettings.pInstance.DestroyLoadingGear();
				}
			}
		}

		// Load is requested on each frame while the locale table is ready and mMenuReady is false;
		// mMenuReady turns true only after the second load in AssetBundleReady completes.
		if (LocaleTable.pIsReady && !mMenuReady)
		{
			RsResourceManager.Load(_LessonResName, AssetBundleReady);
		}

		// Runs once per Show. Because Show cleared mSelectedMenu, this first SelectMenu opens the
		// cube rather than closing it.
		if (mInitializeMenu && mMenuReady &&  mCubeReady)
		{
			mInitializeMenu = false;
			SetInteractive(true);
			SelectMenu(mPacketMenu);
		}
	}

	//--------------------------------------------------------------------------------------------
	public override void Initialize()
	{
		base.Initialize();



		//////////////////////////////////////////////////////
		// fetch sub-items
		//////////////////////////////////////////////////////
		mBack = (UiButton)FindItem("BackBtn");
		mDone = (UiButton)FindItem("OKBtn");
		mNext = (UiButton)FindItem("NextBtn");
		mPrev = (UiButton)FindItem("PrevBtn");

		mLessonTitle = FindItem("AniLessonIcon");
		mLevelTitle = FindItem("AniLevelIcon");
		mDiffTitle = FindItem("AniDifficultyIcon");

		MasteryData.Init();

		mLoadingGears = FindItem("AniLoading");

	}

	//--------------------------------------------------------------------------------------------
	public void Show()
	{
		// Clearing mSelectedMenu makes the first SelectMenu open the cube directly; mCubeReady
		// stays false until OnCubeReady.
		mCubeReady = false;
		mInitializeMenu = true;
		mSelectedMenu = null;
		SetVisibility(true);
		
		HideAllBtns();
		if (mBack != null)
		{
			mBack.SetVisibility(false);
		}
		_TheCube.gameObject.SetActive(true);
		_TheCube.Reset();
		// Passes this object and the name OnCubeReady, the method that sets mCubeReady.
		_TheCube.PlayIntroAnim(gameObject, "OnCubeReady");
	}

	public void OnCubeReady()
	{
		mCubeReady = true;
	}

	//--------------------------------------------------------------------------------------------
	public void AssetBundleReady(string inURL, RsResourceLoadEvent inEvent, float inProgress, object inFile)
	{
		if (inEvent == RsResourceLoadEvent.COMPLETE)
		{
			if (inURL == _LessonResName)
			{
				string lessonxml = (string)inFile;
				mLessonFile = new UtTableXMLReader();		// create Object of UtTableXMLReader class OOPS explanation
				mLessonFile.LoadString(lessonxml);			// load all xml tables or Sheets there is no need to use seperate approch every time for each table 

				mSubjectTable = mLessonFile["tnSubjectList"];								// Tables or Sheets in xml are the diffrent in xml termenology its a node name = tnSubjectList

				// save this in case we need it later
				CmLessonData.pActivityID = mSubjectTable.GetValue<int>(mSubjectTable.GetFieldIndex("tfActivityID"), 0);
				mDifficultyTable = mLessonFile["tnGamePlay"];
				GameSettings.pInstance.packetTable = GetPacketTable();
				GameSettings.pInstance.pLessonFile = mLessonFile;

				mActivityTable = mLessonFile["tnActList"];

				mCaptureFile = mActivityTable.GetValue<string>(mActivityTable.GetFieldIndex("tfCaptureFile"), 0);		// Default
				mActName = mActivityTable.GetValue<string>(mActivityTable.GetFieldIndex("tfActivityName"), 0);			// Default
				mMinQuestionsPerRound = mActivityTable.GetValue<int>(mActivityTable.GetFieldIndex("tfMinQuestionsPerRound"), 0); // Default

				string menuBundle = mActivityTable.GetValue<string>(mActivityTable.GetFieldIndex("tfMenuBundle"), 0);
				// For example, a tfMenuBundle value of Menu gives RS_CONTENT/Assets/Menu; its
				// completion re-enters this method through the else branch.
				string menuBundlePath = "RS_CONTENT/Assets/" + menuBundle;

				RsResourceManager.Load(menuBundlePath, AssetBundleReady);
			}
			else
			{
				// just got back from a level, have to remember where our last settings were

				if (CmLessonData.pActivityName == mActName)
				{
					mCurSubject = CmLessonData.pSubject;
					mCurPacket = CmLessonData.pPacket;
					mCurLevel = CmLessonData.pContentLevel;		// Needed content level
					mDifficultyLevel = CmLessonData.pGamePlayLevel;
					// Scroll top and selected index are read before InitPacketMenu clears the
					// items; savedIdx stays -1 when nothing was selected, and then no row is
					// reselected.
					int idxPos = mPacketMenu.GetTopItemIdx();
					int savedIdx = -1;
					UiItem item = mPacketMenu.GetSelectedItem();
					if (item != null)
					{
						savedIdx = mPacketMenu.FindItemIndex(item);
					}
					InitPacketMenu();
					mPacketMenu.SetTopItemIdx(idxPos);
					if(savedIdx >= 0)
					{
						item = mPacketMenu.FindItemAt(savedIdx);
						if (item != null)
						{
							mPacketMenu.ProcessSelected(item, savedIdx);
						}
					}
				}
				else
				{
					// switching activities, reset current values
					mCurSubject = 0;
					mCurPacket = 0;
					mCurLevel = 0;
					mDifficultyLevel = 0;
				
					// Seeds CmLessonData with this activity's defaults, so the name check above
					// matches on the next return.
					CmLessonData.pSetByLessonMenu = true;
					CmLessonData.pActivityName = mActName;
					CmLessonData.pContentFile = mCaptureFile;
					CmLessonData.pContentTableName = "tnTable1";			//Default // This sheet may be change in the second call to this method
					CmLessonData.pMinQuestionsPerRound = mMinQuestionsPerRound; 
					InitPacketMenu();
				}

				// From here on SetVisibility rebuilds the packet menu on each show and hide, and
				// Update can run the first SelectMenu.
				mMenuReady = true;
				ObStatus status = GetComponent<ObStatus>();
				status.pIsReady = true;
			}
		}
	}




	//--------------------------------------------------------------------------------------------
	public override void SelectMenu(UiMenu menu)
	{
		if (mSelectedMenu != null)
		{
			// transition to next menu is closing the cube
			CloseCube();
		}
		else
		{
			// closed, so transition from previous menu to this one is opening the cube
			OpenCube();
		}

		base.SelectMenu(menu);
		// The new menu stays hidden until OnCubeOpened shows it after the cube animation.
		menu.SetVisibility(false);
	}

	//--------------------------------------------------------------------------------------------
	private void CloseCube()
	{
		HideAllBtns();
		_TheCube.StretchOpen(gameObject, "OnCubeClosed", false);
	}

	//--------------------------------------------------------------------------------------------
	private void OpenCube()
	{
		_TheCube.StretchOpen(gameObject, "OnCubeOpened", true);
	}

	//--------------------------------------------------------------------------------------------
	public void OnCubeClosed()
	{
		_TheCube.PlaySpinAnim(gameObject, "OnCubeSpined");
	}

	//--------------------------------------------------------------------------------------------
	public void OnCubeSpined()
	{
		OpenCube();
	}

	//--------------------------------------------------------------------------------------------
	public void OnCubeOpened()
	{
		// With the level menu it also shows the difficulty list, which stays disabled until a
		// level is picked.
		mSelectedMenu.SetVisibility(true);
		UpdateMenuBtnState(mSelectedMenu);

		if (mSelectedMenu == mLevelSelect)
		{
			mDiffSelect.SetVisibility(true);
		}
	}

	//--------------------------------------------------------------------------------------------
	public bool CheckLocked(UiItem item, bool playVO)
	{
		LessonMenuItemData data = (LessonMenuItemData)item.GetUserData();
		if (data == null)
		{
			return false;
		}

		return data.pLocked;
	}

	//--------------------------------------------------------------------------------------------
	public UiItem AddMBItem(UiMenu menu, string itemText, string templateName)
	{
		UiItem item = DuplicateItem(templateName);
		item.SetVisibility(true);

		item.FindChildItem("txtPacketMenuItem").SetText(itemText);

		menu.AddItem(item);

		return item;
	}

	/// <summary>
	/// Searches the current subject's packet table for the row whose tfLessonTable equals topicID.
	/// For label Fractions and parent Numbers the result is Fractions:, two newlines, then Numbers;
	/// it is null when no row matches. Also replaces mPacketTable.
	/// </summary>
	public string GetTopicDescription(string topicID)
	{
		string tableName = mSubjectTable.GetValue<string>(mSubjectTable.GetFieldIndex("tfSkillTable"), mCurSubject);
		mPacketTable = mLessonFile[tableName];

		int recordCount = mPacketTable.GetRecordCount();
		for (int i = 0; i < recordCount; ++i)
		{
			string id = mPacketTable.GetValue<string>(mPacketTable.GetFieldIndex("tfLessonTable"), i);
			if (id == topicID)
			{
				string defText = mPacketTable.GetValue<string>(mPacketTable.GetFieldIndex("tfSkillDisplayLabel"), i);
				defText = defText + ":" + "\n" + "\n";
				defText = defText + mPacketTable.GetValue<string>(mPacketTable.GetFieldIndex("tfSkillParentLabel"), i);
				return defText;
			}
		}
		return null;
	}

	//--------------------------------------------------------------------------------------------
	public void InitPacketMenu()
	{
		string tableName = mSubjectTable.GetValue<string>(mSubjectTable.GetFieldIndex("tfSkillTable"), mCurSubject);
		mPacketTable = mLessonFile[tableName];
		CmLessonData.pPacketTable = mPacketTable;

		int recordCount = mPacketTable.GetRecordCount();

		// PacketList is cleared together with the menu items so index i keeps matching row i.
		PacketList.Clear();

		mPacketMenu.ClearItems();

		for (int i = 0; i < recordCount; ++i)
		{
			LessonMenuItemData data = new LessonMenuItemData();
			data.pLocked = false;
			data.pParentText = mPacketTable.GetValue<string>(mPacketTable.GetFieldIndex("tfSkillParentLabel"), i);
			data.pChildText = mPacketTable.GetValue<string>(mPacketTable.GetFieldIndex("tfSkillDisplayLabel"), i);

			UiItem newItem = AddMBItem(mPacketMenu, data.pChildText, mPacketMenu._ItemTemplateName);
			newItem.SetName("PacketName" + i);
			PacketList.Add(newItem);

			string lessonID = mPacketTable.GetValue<string>(mPacketTable.GetFieldIndex("tfLessonTable"), i);
			if (!CommonInventoryDataOffline.pInstance.IsItemPurchased(lessonID) && !MonetizationData.IsContentFree(lessonID))
			{
				data.pLocked = true;
				UiItem buyBtn = newItem.FindChildItem("BtnBuy");
				if (buyBtn != null)
				{
					buyBtn.SetVisibility(true);
				}
			}
			newItem.SetUserData(data);

			if (i == mCurPacket && _UseNextBtn)
				mPacketMenu.SetSelectedItem(newItem);
		}
	}

	//--------------------------------------------------------------------------------------------
	public void InitLevelMenu()
	{
		mReloadLevel = false;
		mLevelSelect.ClearItems();

		string tableName = mPacketTable.GetValue<string>(mPacketTable.GetFieldIndex("tfLessonTable"), mCurPacket);
		mLessonTable = mLessonFile[tableName];
		CmLessonData.pLessonTable = mLessonTable;
		int recordCount = mLessonTable.GetRecordCount();

		LessonList.Clear();

		for (int i = 0; i < recordCount; ++i)
		{
			LessonMenuItemData data = new LessonMenuItemData();
			data.pLocked = false;
			data.pParentText = mLessonTable.GetValue<string>(mLessonTable.GetFieldIndex("tfLessonLabel"), i);
			data.pChildText = mLessonTable.GetValue<string>(mLessonTable.GetFieldIndex("tfLessonLabel"), i);
			UiItem newItem = AddMBItem(mLevelSelect, data.pChildText, mLevelSelect._ItemTemplateName);
			newItem.SetName("LevelName" + i);
			LessonList.Add(newItem);

			int memberOnly = mLessonTable.GetValue<int>(mLessonTable.GetFieldIndex("tfMemberOnly"), i);
			if (memberOnly == 1 && SubscriptionInfo.pIsMember == false)
			{
				data.pLocked = true;
				UiItem lockItem = new UiItem(_LockTexture, mLevelSelect._LockPosition.x, mLevelSelect._LockPosition.y, 0);
				lockItem.SetCenterReg(true);
				lockItem.SetScale(mLevelSelect._LockScale.x, mLevelSelect._LockScale.y);
				newItem.AddChildItem(lockItem);
				lockItem.SetInteractive(false);
			}
			newItem.SetUserData(data);

			int active = mLessonTable.GetValue<int>(mLessonTable.GetFieldIndex("tfActive"), i);
			if (active == 0)
			{
				newItem.Disable();
			}
			else if (i == mCurLevel && _UseNextBtn)
				mLevelSelect.SetSelectedItem(newItem);
		}

		// With _UseNextBtn, Next is shown only when the preselected level is not locked.
		if (_UseNextBtn && mLevelSelect.GetSelectedItem() != null)
		{
			mNext.SetVisibility(!CheckLocked(mLevelSelect.GetSelectedItem(), false));
		}
	}

	//--------------------------------------------------------------------------------------------
	public void InitDifficultyMenu()
	{
		mReloadDiff = false;
		if (mDiffSelect == null)
		{
			return;
		}


		mDiffSelect.ClearItems();

		for (int i = 0; i < 3; ++i)
		{
			LessonMenuItemData data = new LessonMenuItemData();
			data.pLocked = false;
			string displayLabel = mDifficultyTable.GetValue<string>(mDifficultyTable.GetFieldIndex("tfLessonLabel"), i);
			UiItem newItem = AddMBItem(mDiffSelect, displayLabel, mDiffSelect._ItemTemplateName);

			int memberOnly = mDifficultyTable.GetValue<int>(mDifficultyTable.GetFieldIndex("tfMemberOnly"), i);
			if (memberOnly == 1 && SubscriptionInfo.pIsMember == false)
			{
				data.pLocked = true;
				UiItem lockItem = new UiItem(_LockTexture, mDiffSelect._LockPosition.x, mDiffSelect._LockPosition.y, 0);
				lockItem.SetCenterReg(true);
				lockItem.SetScale(mDiffSelect._LockScale.x, mDiffSelect._LockScale.y);
				newItem.AddChildItem(lockItem);
				lockItem.SetInteractive(false);
			}
			newItem.SetUserData(data);

			int active = mDifficultyTable.GetValue<int>(mDifficultyTable.GetFieldIndex("tfActive"), i);
			if (active == 0)
			{
				newItem.Disable();
			}
			else if (i == mDifficultyLevel && _UseNextBtn)
				mDiffSelect.SetSelectedItem(newItem);

			//not select by user
			mDiffSelect.SetDisabled(true);

		}
	}

	//--------------------------------------------------------------------------------------------
	public void SelectedPacket(int idx)
	{
		mCurPacket = idx;
		mReloadLevel = true;
		mReloadDiff = true;

		if (!_UseNextBtn)
		{
			SelectMenu(mLevelSelect);

			if (mReloadLevel)
			{
				InitLevelMenu();
				InitDifficultyMenu();
			}
		}
	}

	//--------------------------------------------------------------------------------------------
	public void SelectedLevel(int idx)
	{
		if (_UseNextBtn)
		{
			mNext.SetVisibility(!CheckLocked(mLevelSelect.GetSelectedItem(), false));
		}
		mCurLevel = idx;
		mReloadDiff = true;

		//enable selection only after a level is selected
		mDiffSelect.SetDisabled(false);
	}

	//--------------------------------------------------------------------------------------------
	public void SelectedDiff(int idx)
	{
		mDifficultyLevel = idx;

		if (!_UseNextBtn)
		{
			ResetMenuButtons();
			SelectionDone();
		}
	}

	//--------------------------------------------------------------------------------------------
	private void ResetMenuButtons()
	{
		mDiffSelect.SetVisibility(false);
		mDiffSelect.SetDisabled(true);
		LastSelectedItem = null;
		for (int i = 0; i < PacketList.Count; i++)
		{
			if ((((UiToggleButton)PacketList[i]).IsUp()) == false)
			{
				((UiToggleButton)PacketList[i]).SetStateUp(true);
			}
		}

		for (int i = 0; i < LessonList.Count; i++)
		{
			if ((((UiToggleButton)LessonList[i]).IsUp()) == false)
			{
				((UiToggleButton)LessonList[i]).SetStateUp(true);
			}
		}
	}

	//--------------------------------------------------------------------------------------------
	private void SelectionDone()
	{
		PrepareLessonData();

		_WaitUI.SetVisibility(true);
		SetVisibility(false);
		if (_GameMsgObject != null)
		{
			_GameMsgObject.SendMessage("OnLessonMenuDone", this);
		}

		AnalyticAgent.LogEvent("Select", "Packet:" + mPacketTable.GetValue<string>(mPacketTable.GetFieldIndex("tfLessonTable"), mCurPacket) +
			"|Level:" + mLessonTable.GetValue<string>(mLessonTable.GetFieldIndex("tfLessonLabel"), mCurLevel) +
				"|Difficulty:" + mDifficultyTable.GetValue<string>(mDifficultyTable.GetFieldIndex("tfLessonLabel"), mDifficultyLevel));
	}

	//--------------------------------------------------------------------------------------------
	public override void ProcessClicked(UiItem item)
	{
		base.ProcessClicked(item);

		if (LastSelectedItem != null)
		{
			if (LastSelectedItem != item)
			{
				((UiToggleButton)LastSelectedItem).SetStateUp(true);
				LastSelectedItem = null;
			}
			else
				((UiToggleButton)LastSelectedItem).SetStateUp(false);
		}

		// Keeps the last pressed level toggle found, so LastSelectedItem ends up as the
		// highest-index pressed one.
		for (int i = 0; i < LessonList.Count; i++)
		{
			if ((((UiToggleButton)LessonList[i]).IsUp()) == false)
			{
				LastSelectedItem = LessonList[i];
			}
		}

		
		if (item == mPrev)
		{
			if (mSelectedMenu == mPacketMenu)
			{
				SetVisibility(false);
				if (_GameMsgObject != null)
				{
					_GameMsgObject.SendMessage("OnLessonMenuClose", this);
				}
			}
			else if (mSelectedMenu == mDiffSelect)
			{
				SelectMenu(mLevelSelect);
			}
			else if (mSelectedMenu == mLevelSelect)
			{
				ResetMenuButtons();
				SelectMenu(mPacketMenu);
			}
		}
		else if (item == mNext)
		{
			if (mSelectedMenu == mPacketMenu)
			{
				SelectMenu(mLevelSelect);
				// The level list is rebuilt only after a packet change set mReloadLevel, so going
				// back and forward keeps the old list.
				if (mReloadLevel)
					InitLevelMenu();
			}
			else if (mSelectedMenu == mLevelSelect)
			{
				SelectMenu(mDiffSelect);
				if (mReloadDiff)
					InitDifficultyMenu();
			}
		}
		else if (item == mDone)
		{
			SelectionDone();
		}
		else if (item == mBack)
		{
			if (mSelectedMenu == mPacketMenu)
			{
				LastSelectedItem = null;
				// Clearing the activity name makes the next AssetBundleReady treat this as a new
				// activity and reset every pick to zero.
				CmLessonData.pActivityName = string.Empty;
				SetVisibility(false);
				if (_GameMsgObject != null)
				{
					_GameMsgObject.SendMessage("OnLessonMenuClose", this);
				}
			}
			else if (mSelectedMenu == mDiffSelect)
			{
				SelectMenu(mLevelSelect);
			}
			else if (mSelectedMenu == mLevelSelect)
			{
				ResetMenuButtons();
				SelectMenu(mPacketMenu);
			}
		}
		else if (item.GetName() == "BtnBuy")
		{
			// Selects the buy button's packet row first, since ShowMessageDB reads the lesson ID
			// from the selected index.
			mPacketMenu.SetSelectedItem(item.GetParentItem());
			ShowMessageDB(item.GetParentItem());
		}
	}

	//--------------------------------------------------------------------------------------------
	private void PrepareLessonData()
	{
		CmLessonData.pSetByLessonMenu = true;
		CmLessonData.pActivityName = mActName;
		CmLessonData.pContentFile = mCaptureFile;

		string lesson = mLessonTable.GetValue<string>(mLessonTable.GetFieldIndex("tfCapture"), mCurLevel);

		CmLessonData.pContentTableName = lesson;

		CmLessonData.pSubject = mCurSubject;
		CmLessonData.pPacket = mCurPacket;
		CmLessonData.pContentLevel = mCurLevel;
		CmLessonData.pGamePlayLevel = mDifficultyLevel;

		CmLessonData.pMinQuestionsPerRound = mMinQuestionsPerRound;

		CmLessonData.pCaptureBundleName = mPacketTable.GetValue<string>(mPacketTable.GetFieldIndex("tfCaptureBundle"), mCurPacket);
		CmLessonData.pAssetBundleName = mLessonTable.GetValue<string>(mLessonTable.GetFieldIndex("tfAssetBundle"), mCurLevel);

		CmLessonData.pLessonID = mLessonTable.GetValue<int>(mLessonTable.GetFieldIndex("tfLessonID"), mCurLevel);
		CmLessonData.pLessonDisplayName = mPacketTable.GetValue<string>(mPacketTable.GetFieldIndex("tfSkillDisplayLabel"), mCurPacket);

		//Add new field for Alternate Choice lesson State
		int columnIndex = mLessonTable.GetFieldIndex("tfQuestionType");
		// tfQuestionType is optional: pLessonType is written only when its column index is
		// non-negative, otherwise it keeps its earlier value.
		if (columnIndex >= 0)
		{
			CmLessonData.pLessonType = mLessonTable.GetValue<string>(columnIndex, mCurLevel);
		}
	}

	//--------------------------------------------------------------------------------------------
	public virtual bool PrepareLessonData(int inLevelID, int inDifficulty, bool checkMemberOnly, bool isMember)
	{
		string tableName = mSubjectTable.GetValue<string>(mSubjectTable.GetFieldIndex("tfSkillTable"), mCurSubject);
		mPacketTable = mLessonFile[tableName];
		CmLessonData.pPacketTable = mPacketTable;
		int packetRecords = mPacketTable.GetRecordCount();
		for (int p = 0; p < packetRecords; ++p)
		{
			string packetLesson = mPacketTable.GetValue<string>(mPacketTable.GetFieldIndex("tfLessonTable"), p);
			UtTable levelTable = mLessonFile[packetLesson];
			int levelRecords = levelTable.GetRecordCount();
			for (int l = 0; l < levelRecords; ++l)
			{
				int levelID = levelTable.GetValue<int>(levelTable.GetFieldIndex("tfLevelID"), l);
				if (levelID == inLevelID)
				{
					mCurPacket = p;
					mCurLevel = l;
					mDifficultyLevel = inDifficulty;
					mLessonTable = levelTable;
					CmLessonData.pLessonTable = mLessonTable;

					PrepareLessonData();
					return true;
				}
			}
		}
		return false;
	}

	//--------------------------------------------------------------------------------------------
	private void AddCheckBox(UiItem item, int level, Texture2D tex, bool DisableFlag)
	{
		UiItem checkMark = new UiItem(tex, _CheckMarkOffsets[level].x, _CheckMarkOffsets[level].y, 0);
		checkMark.SetInteractive(false);
		checkMark.SetScale(.7f, .7f);
		item.AddChildItem(checkMark);
		if (DisableFlag)
			checkMark.Disable();
	}

	//--------------------------------------------------------------------------------------------
	private void ShowLoading(bool show)
	{
		SetInteractive(show == false);
		mPacketMenu.SetInteractive(show == false);
		mLoadingGears.SetVisibility(show);
	}

	//--------------------------------------------------------------------------------------------
	public void ShowMessageDB(UiItem selectedItem)
	{
		SetDisabled(true);

		if (Application.internetReachability == NetworkReachability.NotReachable)
		{
			GameUtilities.DisplayOKMessage("PfUiGenericDB", "You are not connected to internet.", gameObject, "OnPromptMsgDBOK");
			return;
		}

		int idxSelected = mPacketMenu.GetSelectedItemIndex();
		string lessonName = mPacketTable.GetValue<string>(mPacketTable.GetFieldIndex("tfLessonTable"), idxSelected);

		GameObject promptObject = GameObject.Instantiate((GameObject)RsResourceManager.LoadAssetFromResources("PfUiCycleInventoryPromptDB"));
		UiCycleInventoryPrompt prompt = (UiCycleInventoryPrompt)promptObject.GetComponent("UiCycleInventoryPrompt");
		prompt.ShowDBLesson(lessonName, _BuyLessonsByGems.GetLocalizedString(), gameObject);//Database reference is stored in the gameobject & would be accessed in form UI
	}

	//--------------------------------------------------------------------------------------------
	private void OnPromptMsgDBOK()
	{
		LoginManager.DestroyGenericDB(null);

		SetDisabled(false);
		SetVisibility(true);
	}

	//--------------------------------------------------------------------------------------------
	public void MarkItemBought(StoreItemType itemType)
	{
		if (itemType == StoreItemType.Lesson)
		{
			UiItem UiItemSelected = mPacketMenu.GetSelectedItem();//would have the lesson which should be bought

			UiItemSelected.SetInteractive(true);
			LessonMenuItemData data = (LessonMenuItemData)UiItemSelected.GetUserData();
			if (data != null)
			{
				data.pLocked = false;
			}

			UiItem buyBtn = UiItemSelected.FindChildItem("BtnBuy");
			if (buyBtn != null)
			{
				buyBtn.SetVisibility(false);
			}

			OnBackFromDialog();
		}
	}

	//--------------------------------------------------------------------------------------------
	public void OnBackFromDialog()
	{
		SetDisabled(false);
	}

	//--------------------------------------------------------------------------------------------
	private void ReloadPacketMenu()
	{
		ShowLoading(false);

		if (IsVisible())
		{
			InitPacketMenu();
		}
	}

	//--------------------------------------------------------------------------------------------
	private void OnIAPClosed()
	{
		enabled = true;
		SetVisibility(true);
	}

	//Start HorizontalScroll
	//--------------------------------------------------------------------------------------------
	public UtTable GetPacketTable()
	{
		string tableName = mSubjectTable.GetValue<string>(mSubjectTable.GetFieldIndex("tfSkillTable"), mCurSubject);
		return mLessonFile[tableName];
	}

	//--------------------------------------------------------------------------------------------
	public UtTableXMLReader GetLessonFile()
	{
		return mLessonFile;
	}
	//End HorizontalScroll
}
