/*
 * Runs a rider-and-character picker for the cycle game. Once the store settings are ready, it
 * builds one scroll entry per rider and per character, marks each as locked or unlocked from
 * offline purchase records, and swaps placeholder icons for icons from a bundle. Picking an
 * unlocked entry destroys the shown model, records the item id in CycleGameManager, and
 * instantiates the prefab, loading its bundle first when needed. When both a rider and a character
 * exist, SetCharacterPosition joins them and installs the rider's controller as the game's.
 * Picking a locked entry opens a purchase prompt, whose outcome arrives through MarkItemBought.
 */
using UnityEngine;
using System;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public class UiCycleInventory : UiInterface
{
	public float _CycleRotationSpeed = 40f;
	public GameObject _CycleMarkerObj;
	public GameObject _MessageObject;
	public string _IconsBundleName = "RS_DATA/StoreIcons.unity3d";
	/// <summary>
	/// -1 means nothing has been picked yet, so choosing index 0 first still counts as a change.
	/// </summary>
	private int mSelectedChar = -1;
	private int mSelectedRide = -1;

	private UiButton mBtnClose;
	private UiButton mBtnEquip;
	private UiItem mTemplateWeapon;
	private UiButton mBtnAvatarScrollLt;
	private UiButton mBtnAvatarScrollRt;

	private Vector3		mSCOldP;
	private Quaternion	mSCOldR;
	private Vector3		mScChildOldP;
	private Vector3		mAvatarOldP;

	private Camera mMainCam;
	private Camera mCycleCam;

	/// <summary>
	/// Active weapon id recorded in OnEnable; OnDisable compares against it to decide whether to
	/// log a weapon-selection event.
	/// </summary>
	private int mSelectedWeaponID;

	private UiCycleVehicleInventoryMenu mRideScroll;
	private UiCyclePlayerInventoryMenu mCharScroll;

	/// <summary>
	/// Makes the store-driven setup in Update run once, on the first frame PSSlideStoreData reports
	/// ready.
	/// </summary>
	private bool isDataCopied = false;
	public Texture _LoadingGears;
	public CharacterData[] _CharacterDataList;
	public RiderData[] _RiderDataList;

	/// <summary>
	/// These arrays run parallel to _CharacterDataList and _RiderDataList: index i in each of them
	/// describes the same entry, and the scroll menus use the same order.
	/// </summary>
	private GameObject[] mCharacterObjects;
	private GameObject[] mRiderObjects;
	private Texture[] mRiderIcons;
	private Texture[] mCharIcons;
	private UiItem[] mRiderItems;
	private UiItem[] mCharItems;

	private bool[] mRiderUnLocked;
	private bool[] mCharUnLocked;

	private UiItem mCharTemplate;
	private UiItem mRideTemplate;

	/// <summary>
	/// Starts as the game's running controller object and its _AvatarLo (see Initialize), so the
	/// first selection replaces what is already in the scene.
	/// </summary>
	private GameObject		mCurrentRider;
	private GameObject        mCurrentCharacter;
	public AudioClip _HostPlayVO;

	/// <summary>
	/// Looks up buttons and templates by name and the two scroll menus on this same GameObject.
	/// </summary>
	public override void Initialize()
	{
		base.Initialize ();

		mCharTemplate = FindItem("TemplateWeapon");
		mRideTemplate = FindItem("TemplateWeapon");

		mRideScroll = GetComponent<UiCycleVehicleInventoryMenu>();
		mCharScroll = GetComponent<UiCyclePlayerInventoryMenu>();

		mBtnClose = (UiButton)FindItem("BtnClose");
		mBtnEquip = (UiButton)FindItem("BtnEquip");
		mBtnAvatarScrollLt = (UiButton)FindItem("BtnCmCycleScrollLt");
		mBtnAvatarScrollRt = (UiButton)FindItem("BtnCmCycleScrollRt");
		mTemplateWeapon = FindItem("TemplateWeapon");

		mCurrentRider = CycleGameManager.pInstance._CycleController.gameObject;
		mCurrentCharacter = CycleGameManager.pInstance._CycleController._AvatarLo;

	}

	public override void Start()
	{
		base.Start ();
	}

	public override void Update()
	{
		base.Update ();
		AudioListener audioListener = mCycleCam.GetComponent<AudioListener>();
		if(audioListener!=null)
		{
			Debug.LogError("Got some audio listner");
		}

		// GetStoreDataList must come first because it allocates every array the later calls index.
		// The entries start with the placeholder icons, and StoreAssetLoaded replaces them when
		// the asynchronous bundle load completes.
		if(!isDataCopied && PSSlideStoreData.pIsReady)
		{
			isDataCopied = true;

			GetStoreDataList();
			GetItemLockInfo();
			AddRideItems();
			AddCharacterItems();

			RsResourceManager.Load( _IconsBundleName , new RsResourceEventHandler(StoreAssetLoaded) );
			UpdateItemLockInfo();
		}
	}

	/// <summary>
	/// Unlocked entries get their AniWeapon icon enabled; locked ones get the Buy badge.
	/// </summary>
	public void UpdateItemLockInfo()
	{
		for(int i=0;i<_CharacterDataList.Length;i++)
		{
			if(mCharUnLocked[i])
			{
				mCharItems[i].FindChildItem("AniWeapon").SetDisabled(false);
			}
			else
			{
				AddBuy(mCharItems[i]);
			}
		}

		for(int i=0;i<_RiderDataList.Length;i++)
		{
			if(mRiderUnLocked[i])
			{
				mRiderItems[i].FindChildItem("AniWeapon").SetDisabled(false);
			}
			else
			{
				AddBuy(mRiderItems[i]);
			}
		}
	}

	public void AddBuy(UiItem item)
	{
		// The BtnBuy child is shown but made non-interactive, so it only marks the entry; purchase
		// goes through selecting the entry itself.
		UiItem buy = item.FindChildItem("BtnBuy");
		buy.SetVisibility(true);
		buy.SetInteractive(false);
	}
	/// <summary>
	/// Item ids are passed as strings to IsItemPurchased. OnEnable also calls this, refreshing the
	/// flags each time the panel is enabled.
	/// </summary>
	public void GetItemLockInfo()
	{
		for(int i=0;i<_CharacterDataList.Length;i++)
		{
			bool isUnlocked = CommonInventoryDataOffline.pInstance.IsItemPurchased(_CharacterDataList[i].itemId.ToString());
			mCharUnLocked[i] = isUnlocked;
		}
		
		for(int i=0;i<_RiderDataList.Length;i++)
		{
			bool isUnlocked = CommonInventoryDataOffline.pInstance.IsItemPurchased(_RiderDataList[i].itemId.ToString());
			mRiderUnLocked[i] = isUnlocked;
		}
	}
	
	public void GetStoreDataList()
	{
		// Replaces whatever lists were assigned in the inspector, then sizes all parallel arrays
		// to match. Every icon starts as _LoadingGears.
		_CharacterDataList = PSSlideStoreData.pSlideStoreSettings.characterDataList;
		_RiderDataList = PSSlideStoreData.pSlideStoreSettings.riderDataList;
		
		mRiderObjects = new GameObject[_RiderDataList.Length];
		mCharacterObjects = new GameObject[_CharacterDataList.Length];
		
		mRiderUnLocked = new bool[_RiderDataList.Length];
		mCharUnLocked = new bool[_CharacterDataList.Length];
		
		mRiderIcons = new Texture[_RiderDataList.Length];
		for(int i=0;i<_RiderDataList.Length;i++)
		{
			mRiderIcons[i] = _LoadingGears;
		}
		
		mCharIcons = new Texture[_CharacterDataList.Length];
		for(int i=0;i<_CharacterDataList.Length;i++)
		{
			mCharIcons[i] = _LoadingGears;
		}
	}

	public void StoreAssetLoaded( string inURL , RsResourceLoadEvent inEvent , float inProgress , object inFile )
	{
		// Only COMPLETE swaps in textures; ERROR just logs and leaves the placeholders, and any
		// other event is ignored.
		if(inEvent == RsResourceLoadEvent.COMPLETE)
		{
			Debug.Log("asset loaded is = "+inURL);
			SetItemTextures();
		}
		else if(inEvent == RsResourceLoadEvent.ERROR)
		{
			Debug.Log("Failed to load store asset data");
		}
	}

	public void SetItemTextures()
	{
		for(int i=0;i<_RiderDataList.Length;i++)
		{
			// Icons live inside the bundle at "<bundle name>/<iconName>", e.g.
			// "RS_DATA/StoreIcons.unity3d/" followed by the entry's iconName.
			Texture itemTexture = (Texture)RsResourceManager.LoadAssetFromBundle(_IconsBundleName+"/"+_RiderDataList[i].iconName);
			mRiderIcons[i] = itemTexture;
			mRiderItems[i].FindChildItem("AniWeapon").SetTexture(itemTexture);
		}
		
		for(int i=0;i<_CharacterDataList.Length;i++)
		{
			Texture itemTexture = (Texture)RsResourceManager.LoadAssetFromBundle(_IconsBundleName+"/"+_CharacterDataList[i].iconName);
			mCharIcons[i] = itemTexture;
			mCharItems[i].FindChildItem("AniWeapon").SetTexture(itemTexture);
		}
	}

	public void SelectedRiderItem()
	{
		// The scroll index is used directly as the data index, which holds because AddRideItems
		// adds entries in data order.
		int selectedId = mRideScroll.GetSelectedItemIndex();

		if(mRiderUnLocked[selectedId])
		{
			// Picking the rider already shown does nothing.
			if(mSelectedRide!=selectedId)
			{
				// update the rider
				mSelectedRide = selectedId;
				if(mCurrentRider)
				{
					if(mCurrentCharacter)
					{
						// The character is unparented first so that destroying the rider, which
						// destroys its children, does not take the character with it.
						mCurrentCharacter.transform.parent = null;
					}
					Destroy(mCurrentRider);
					mCurrentRider = null;
				}
				// The id is recorded before the model exists, so OnDeactive keeps this bundle
				// loaded even if the load has not finished.
				CycleGameManager.pInstance.pCurrentCycleID = _RiderDataList[selectedId].itemId;

				if(mRiderObjects[selectedId] == null)
				{
					// The prefab is not cached yet; RiderObjectLoaded instantiates it when the
					// bundle arrives.
					RsResourceManager.Load( "RS_DATA/"+_RiderDataList[mSelectedRide].prefabName+".unity3d" , new RsResourceEventHandler(RiderObjectLoaded) );
				}
				else if(mCurrentRider == null)
				{
					Debug.Log("Rider instantiated");
					mCurrentRider = Instantiate(mRiderObjects[selectedId]) as GameObject;
					SetCharacterPosition();
				}
			}
		}
		else
		{
			ShowMessageDB(_RiderDataList[selectedId].itemId, StoreItemType.Vehicle);
		}
	}


	/// <summary>
	/// The panel is disabled before either dialog appears. The prompt receives this panel's
	/// GameObject and the item type.
	/// </summary>
	void ShowMessageDB(string invID, StoreItemType itemType)
	{		
		SetDisabled( true );
		// if the DB will be blocked because of blocked internet.
		if(PairDataPlayerPrefs.ShowOfflineOrConnectionErrorDB(gameObject))
			return;

		// if not, show the appropriate dialog.
		GameObject pfUI = Instantiate( (GameObject)RsResourceManager.LoadAssetFromResources( "PfUiCycleInventoryPromptDB" ) ) as GameObject;
		UiCycleInventoryPrompt dbScript =  (UiCycleInventoryPrompt)pfUI.GetComponent("UiCycleInventoryPrompt");	// reference for the DB script.
		dbScript.ShowDBItemBuy( invID, null, gameObject, itemType );		
	}

	/// <summary>
	/// Removes the generic dialog and makes the panel usable and visible again.
	/// </summary>
	void OnPromptMsgDBOK()
	{
		// OK button event from the SocialDB.
		LoginManager.DestroyGenericDB(null);
		SetDisabled(false);
		SetVisibility(true);
	}
	/// <summary>
	/// Relies on the scroll selection still being the entry the prompt was opened for. Setting the
	/// flag makes the next selection of that entry load the model instead of prompting again.
	/// </summary>
	public void MarkItemBought(StoreItemType itemType) 
	{
		if(itemType == StoreItemType.Vehicle)
		{
			mRiderUnLocked[mRideScroll.GetSelectedItemIndex()] = true;
			UiItem item = mRideScroll.GetSelectedItem();
			item.SetDisabled(false);
			UiItem buyBtn = item.FindChildItem("BtnBuy");
			if( buyBtn != null)
				buyBtn.SetVisibility(false);

			SetDisabled(false);
		}
		else if(itemType == StoreItemType.Character)
		{
			mCharUnLocked[mCharScroll.GetSelectedItemIndex()] = true;
			UiItem item = mCharScroll.GetSelectedItem();
			item.SetDisabled(false);
			UiItem buyBtn = item.FindChildItem("BtnBuy");
			if( buyBtn != null)
				buyBtn.SetVisibility(false);
			SetDisabled(false);
		}
	}

	/// <summary>
	/// Same flow as SelectedRiderItem. No unparenting is needed because the character is the child,
	/// not the parent.
	/// </summary>
	public void SelectedCharItem()
	{
		int selectedId = mCharScroll.GetSelectedItemIndex();

		if(mCharUnLocked[selectedId])
		{

			if(mSelectedChar!=selectedId)
			{
				// Update the character
				mSelectedChar = selectedId;
				if(mCurrentCharacter)
				{
					Destroy(mCurrentCharacter);
					mCurrentCharacter = null;
				}
				CycleGameManager.pInstance.pCurrentAvatarID = _CharacterDataList[selectedId].itemId;

				if(mCharacterObjects[selectedId] == null)
				{
					RsResourceManager.Load( "RS_DATA/"+_CharacterDataList[mSelectedChar].prefabName+".unity3d" , new RsResourceEventHandler(CharObjectLoaded) );
				}
				else if(mCurrentCharacter == null)
				{
					UtDebug.Log("Character instantiated", 15);
					mCurrentCharacter = Instantiate(mCharacterObjects[selectedId]) as GameObject;
					SetCharacterPosition();
				}
			}
		}
		else
		{
			ShowMessageDB(_CharacterDataList[selectedId].itemId, StoreItemType.Character);
		}
	}

	/// <summary>
	/// Every empty slot whose prefab name appears in the URL is filled. Afterwards, the rider
	/// instantiated is the one selected now, not the one requested. Example: request rider 2, then
	/// pick rider 4 before 2 finishes. Slot 2 fills, slot 4 is still empty, so nothing is shown
	/// until rider 4's own load completes.
	/// </summary>
	public void RiderObjectLoaded( string inURL , RsResourceLoadEvent inEvent , float inProgress , object inFile )
	{
		if(inEvent == RsResourceLoadEvent.COMPLETE)
		{
			Debug.Log("Rider asset loaded is = "+inURL);

			for(int i=0;i<_RiderDataList.Length;i++)
			{
				string prefabName = _RiderDataList[i].prefabName;
				if(inURL.Contains(prefabName) && mRiderObjects[i]==null)
				{
					// Each slot takes its own rider's prefab, whichever rider is picked by now.
					mRiderObjects[i] = RsResourceManager.LoadAssetFromBundle("RS_DATA/"+prefabName+".unity3d/"+prefabName) as GameObject;
				}
			}

			if(mCurrentRider == null && mRiderObjects[mSelectedRide] != null)
			{
				UtDebug.Log("Rider instantiated", 15);
				mCurrentRider = Instantiate(mRiderObjects[mSelectedRide]) as GameObject;
				SetCharacterPosition();
			}
		}
		else if(inEvent == RsResourceLoadEvent.ERROR)
		{
			UtDebug.Log("Rider Failed to load store asset data");
		}
	}

	public void CharObjectLoaded( string inURL , RsResourceLoadEvent inEvent , float inProgress , object inFile )
	{
		if(inEvent == RsResourceLoadEvent.COMPLETE)
		{
			Debug.Log("Char asset loaded is = "+inURL);

			for(int i=0;i<_CharacterDataList.Length;i++)
			{
				string prefabName = _CharacterDataList[i].prefabName;
				if(inURL.Contains(prefabName)  && mCharacterObjects[i]==null)
				{
					mCharacterObjects[i] = RsResourceManager.LoadAssetFromBundle("RS_DATA/"+prefabName+".unity3d/"+prefabName) as GameObject;
				}
			}
			
			// mSelectedChar is read at callback time, so a character picked while this bundle was
			// loading wins.
			if(mCurrentCharacter == null && mCharacterObjects[mSelectedChar] != null)
			{
				Debug.Log("Character instantiated");
				mCurrentCharacter = Instantiate(mCharacterObjects[mSelectedChar]) as GameObject;
				SetCharacterPosition();
			}
		}
		else if(inEvent == RsResourceLoadEvent.ERROR)
		{
			Debug.Log("Char Failed to load store asset data");
		}
	}

	/// <summary>
	/// Does nothing until both models exist, so whichever of rider and character arrives last
	/// performs the hookup. The controller's Start runs by hand, the character becomes both
	/// avatars, and the controller is installed in CycleGameManager before the reset and weapon
	/// refresh.
	/// </summary>
	private void SetCharacterPosition()
	{
		if(mCurrentCharacter && mCurrentRider)
		{
			CycleController controller = mCurrentRider.GetComponent<CycleController>();
			controller.Start();
			controller._AvatarHi = mCurrentCharacter;
			controller._AvatarLo = mCurrentCharacter;
			CycleGameManager.pInstance._CycleController = controller;
			CycleGameManager.pInstance.ResetCycleController();
			controller.UpdateWeapons();
		}
	}

	/// <summary>
	/// Entries are duplicated from the template in data order and named Character_0, Character_1
	/// and so on, so scroll index i maps to _CharacterDataList[i].
	/// </summary>
	private void AddCharacterItems()
	{
		mCharScroll.ClearItems();
		int count = _CharacterDataList.Length;
		mCharItems = new UiItem[_CharacterDataList.Length];
		for(int i=0; i< count; i++)
		{
			UiItem charItem = DuplicateItem(mCharTemplate);
			mCharItems[i] = charItem;
			charItem.SetVisibility( true );
			charItem.SetName("Character_"+i);
			charItem.FindChildItem("AniWeapon").SetTexture(mCharIcons[i]);
			mCharScroll.AddItem(charItem);

		}
	}

	private void AddRideItems()
	{
		mRideScroll.ClearItems();
		int count = _RiderDataList.Length;
		mRiderItems = new UiItem[_RiderDataList.Length];
		for(int i=0; i< count; i++)
		{
			UiItem riderItem = DuplicateItem(mRideTemplate);
			mRiderItems[i] = riderItem;
			riderItem.SetVisibility( true );
			riderItem.SetName("Rider_"+i);

			riderItem.FindChildItem("AniWeapon").SetTexture(mRiderIcons[i]);

			mRideScroll.AddItem(riderItem);
		}
	}
	
	public override void ProcessClicked(UiItem item)
	{
		base.ProcessClicked(item);

		if(mBtnClose == item)
		{
			CloseInventory();
		}
	}
	/// <summary>
	/// Afterwards the panel hides and _MessageObject, when set, receives OnCycleInventoryClose with
	/// this panel as argument.
	/// </summary>
	public void CloseInventory()
	{
		// The controller picked here becomes the one the game uses after closing; a rider still
		// loading is handed to the game by RiderObjectLoaded once it is in.
		if(mCurrentRider)
		{
			CycleController controller = mCurrentRider.GetComponent<CycleController>();
			CycleGameManager.pInstance._CycleController = controller;
			CycleGameManager.pInstance._CycleController.UpdateWeapons();
			CycleGameManager.pInstance.ResetCycleController();
		}
		SetVisibility(false);

		if (_MessageObject != null)
		{
			_MessageObject.SendMessage("OnCycleInventoryClose", this);
		}
	}

	/// <summary>
	/// The close and rotate buttons are toggled along with the panel.
	/// </summary>
	public override void SetVisibility( bool t )
	{
		base.SetVisibility(t);
		mBtnClose.SetVisibility(t);
		mBtnAvatarScrollLt.SetVisibility(t);
		mBtnAvatarScrollRt.SetVisibility(t);
	}

	public UiItem DuplicateEquipBtn()
	{
		return DuplicateItem(mBtnEquip);
	}

	/// <summary>
	/// Used by UiCycleInventoryMenu.OnItemLoaded to create its weapon entries.
	/// </summary>
	public UiItem DuplicateItemTemplate()
	{
		return DuplicateItem(mTemplateWeapon);
	}	

	void OnEnable(){
		// Camera.main only finds an enabled camera tagged as main, so it is read here, before
		// OnActive deactivates the main camera.
		Transform gameCamera = transform.Find("CycleCamera");
		mCycleCam = gameCamera.gameObject.GetComponent<Camera>();
		mCycleCam.enabled = false;
		mMainCam = Camera.main;
		GetItemLockInfo();
		OnActive ();
		mSelectedWeaponID = CycleGameManager.pInstance._CycleController.pActiveWeaponID;
	}
	/// <summary>
	/// The social UI is shown again. A weapon-selection analytics event is logged only when the
	/// active weapon differs from the one recorded in OnEnable.
	/// </summary>
	void OnDisable(){
		OnDeactive ();
		CycleGameManager.pInstance._UiSocial.SetVisibility(true);
		if(mSelectedWeaponID!=CycleGameManager.pInstance._CycleController.pActiveWeaponID)
		{
			AnalyticAgent.LogEvent("SelectWeapon","WeaponID:"+CycleGameManager.pInstance._CycleController.pActiveWeaponID.ToString());
		}
	}

	private void OnActive()
	{
		mMainCam.gameObject.SetActive(false);
		mCycleCam.gameObject.SetActive(true);
		mCycleCam.enabled = true;
	}
	private void OnDeactive()
	{
		mMainCam.gameObject.SetActive(true);
		mMainCam.enabled = true;
		mCycleCam.gameObject.SetActive(false);

		// Unload resources
		for(int i=0;i<_RiderDataList.Length;i++)
		{
			if(_RiderDataList[i].itemId != CycleGameManager.pInstance.pCurrentCycleID)
			{
				string assetName = "RS_DATA/"+_RiderDataList[i].prefabName+".unity3d";
				RsResourceManager.Unload( assetName );
			}
		}

		for(int i=0;i<_CharacterDataList.Length;i++)
		{
			if(_CharacterDataList[i].itemId != CycleGameManager.pInstance.pCurrentAvatarID)
			{
				string assetName = "RS_DATA/"+_CharacterDataList[i].prefabName+".unity3d";
				RsResourceManager.Unload( assetName );
			}
		}
	}

	/// <summary>
	/// Each mouse-down event turns the game's controller about Y by speed times frame time.
	/// Example: 40 × 0.02 s gives 0.8 degrees, positive for the left button and negative for the
	/// right.
	/// </summary>
	public override void ProcessMouseDown( UiItem inItem )
	{
		base.ProcessMouseDown(inItem);
		float dir = 0;

		if(inItem.GetName() == mBtnAvatarScrollLt.GetName())
		{
			dir = _CycleRotationSpeed * Time.deltaTime;
		}
		else if(inItem.GetName() == mBtnAvatarScrollRt.GetName())
		{
			dir = (-1) * _CycleRotationSpeed * Time.deltaTime;
		}
		
		if(dir != 0)
		{
			CycleGameManager.pInstance._CycleController.transform.Rotate(0,dir,0);
		}
	}
}
