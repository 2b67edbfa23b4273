/*
 * Stores game values either in local PlayerPrefs or in a server-backed PairData record with the
 * fixed id PAIR_DATA_ID, and moves older local values into that record. Init resets PairData and
 * starts LoadPairData, which waits for a user ID when online, loads the record, and waits for
 * PairDataLoaded to set pIsReady. For non-guests it then runs a one-time migration that copies
 * known keys, writes "Synced", saves, and deletes the copied PlayerPrefs keys. Static setters
 * write PlayerPrefs for guests and PairData otherwise; getters read PlayerPrefs when local-only
 * and let a valid PairData value override it.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.Linq;

public class PairDataPlayerPrefs : MonoBehaviour {
	public const int PAIR_DATA_ID = 491;
	public static PairDataPlayerPrefs pInstance = null;
	
	/// <summary>
	/// Static, so the no-save warning shown from Awake appears at most once per run even if more
	/// instances awake.
	/// </summary>
	private static bool mNoProgressionSaveDBDisplayed = false;
	
	public LocaleString _NoNetworkMsg = new LocaleString ("You are not connected to internet.");
	public LocaleString _OfflineUserMsg = new LocaleString("Please Register/Login to access this feature.");
	public LocaleString _NoProgressionSaveMsg = new LocaleString ("Connection Error!!  No game data or progression will be saved in offline mode.");

	public PairData pPairData
	{
		get;
		set;
	}
	
	/// <summary>
	/// Set only by PairDataLoaded and reset by Init; IAPInfo.Start waits on it.
	/// </summary>
	public static bool pIsReady
	{
		get;
		private set;
	}
	
	void Awake()
	{
		if(PairDataPlayerPrefs.pInstance != null)
		{
			// Destroy takes effect at the end of the frame, so a duplicate still runs the reset
			// and network check below.
			Destroy(this.gameObject);
		}
		else
		{
			pInstance = this;
			DontDestroyOnLoad(this.gameObject);
		}
		PairData.Reset ();

		if (Application.internetReachability == NetworkReachability.NotReachable) {
			if (!mNoProgressionSaveDBDisplayed) {
				ShowNoDataProgressionSaveDB ();
			}

			mNoProgressionSaveDBDisplayed = true;
		}
	}

	public static void ShowNoDataProgressionSaveDB() {
		if (!UtUtilities.IsConnectedToWWW () || UserInfo.pInstance == null || String.IsNullOrEmpty (UserInfo.pInstance.UserID)) {
			GameUtilities.DisplayOKMessage ("PfUiGenericDB", pInstance._NoProgressionSaveMsg.GetLocalizedString(), null, "");
		}
	}
	
	private IEnumerator SetAllKeysToPairData()
	{
		// Runs only while the loaded record lacks the "Synced" key, so migration happens once per
		// record; achievements must be ready because their key suffixes name the values to copy.
		if(pPairData.GetValue("Synced").Equals("___VALUE_NOT_FOUND___"))
		{
			while(GameSettings.pInstance == null || GameSettings.pInstance.pUserAchievement == null
				|| !GameSettings.pInstance.pUserAchievement.IsAchieveMentListReady)
			{
				yield return null;
			}
			UserAchieveMents pachieveMents = GameSettings.pInstance.pUserAchievement;
			// Covers every achievement group from RoundPlayed to GameCoins inclusive; the inner
			// loop stops at Length - 1, so each group's last info entry is not copied.
			for(int i = (int) Achievements.RoundPlayed;  i <= (int)Achievements.GameCoins; i++)
			{
				for(int j = 0 ; j < pachieveMents._AchGrp[i]._Info.Length - 1; j++)
					ConvertPlayerPrefsToPairData(UserInfo.pInstance.UserID + pachieveMents._AchGrp[i]._Info[j]._StringToAppend, typeof(int));
			}
			
			ConvertPlayerPrefsToPairData(UserInfo.pInstance.UserID + "INV_COUNT", typeof(int));
			// "Synced" is still missing here, so GetInt returns the local PlayerPrefs count; a
			// count of 3 migrates INVENTORY0 to INVENTORY2 under the user's prefix.
			int count = GetInt(UserInfo.pInstance.UserID + "INV_COUNT", 0);
			for(int i = 0 ; i < count ; i++)
			{
				ConvertPlayerPrefsToPairData(UserInfo.pInstance.UserID + "INVENTORY" + i, typeof(string));
			}
			ConvertPlayerPrefsToPairData("PurchasedItems", typeof(string));
			ConvertPlayerPrefsToPairData(LoginManager.pInstance.pChildID + "DodgeEnemies", typeof(int));
			ConvertPlayerPrefsToPairData(LoginManager.pInstance.pChildID + "DestroyEnemies", typeof(int));
			ConvertPlayerPrefsToPairData("CYCLE", typeof(string));
			ConvertPlayerPrefsToPairData("AVATAR", typeof(string));
			ConvertPlayerPrefsToPairData("GEMCOUNT", typeof(int));
			ConvertPlayerPrefsToPairData("Coins", typeof(int));
			ConvertPlayerPrefsToPairData(UserInfo.pInstance.UserID + "ChallePlayers", typeof(int));
			// Marked only after every copy, then saved; OnSaveDone runs once the save completes
			// and removes the local copies.
			pPairData.SetValue("Synced", "Synced");
			Save(new PairDataSaveEventHandler(OnSaveDone));
		}
	}
	
	public void Init()
	{
		// pIsReady goes false and the old record is dropped before the new load, so anything
		// waiting on readiness blocks until PairDataLoaded runs again.
		pIsReady = false;
		pPairData = null;
		PairData.Reset ();
		StartCoroutine(LoadPairData());
	}
	
	private IEnumerator LoadPairData()
	{
		// Offline, the record is loaded without waiting for a user, and neither readiness nor
		// migration is awaited.
		if (Application.internetReachability == NetworkReachability.NotReachable) {
			// No internet, then load normal data manager.
			PairData.Load (PAIR_DATA_ID, new PairDataEventHandler (this.PairDataLoaded), null, false);
			yield return null;
		} else {
			// Online, loading waits until UserInfo has a non-empty user ID, since the migrated
			// keys are prefixed with it.
			while (UserInfo.pInstance == null || String.IsNullOrEmpty (UserInfo.pInstance.UserID)) {
				yield return null;
			}							


			PairData.Load (PAIR_DATA_ID, new PairDataEventHandler (this.PairDataLoaded), null, false);
			//don't start pair data when the code flow reaches here
			//as it doesn't get the information from the server until the "Synced" variable is checked.
			while (!pIsReady) {
				yield return null;
			}
			// Guests never migrate; reachability is checked again because the network may have
			// dropped while waiting.
			if (LoginManager.pInstance._IsPlayAsGuestChecked == false && Application.internetReachability != NetworkReachability.NotReachable) {
				StartCoroutine (SetAllKeysToPairData ());
			}
		}
	}
	
	//Function to retrieve data for a user.
	public static void Load(PairDataEventHandler callback, object inUserData, bool forceLoad = false)
	{
		PairData.Load (PAIR_DATA_ID, callback, inUserData, forceLoad);			
	}
	
	//Function to save data to a user account.
	public static void Save(PairDataSaveEventHandler onPairDataSaveDone = null)
	{
		PairData.Save (PAIR_DATA_ID, onPairDataSaveDone);
	}
	
	/// <summary>
	/// Deletes from PlayerPrefs every key present in the saved pair list, not only the migrated
	/// ones, so those values then exist only in PairData.
	/// </summary>
	private void OnSaveDone()
	{
		List<Pair> pairList = pPairData.pPairList;
		foreach (Pair pair in pairList) {
			if(PlayerPrefs.HasKey(pair.PairKey))
			{
				Debug.Log("\n Delete : " + pair.PairKey + "\t" + pair.PairValue);
				PlayerPrefs.DeleteKey(pair.PairKey);
			}
		}
	}
	
	private void PairDataLoaded(PairData pairData, object userData)
	{
		pPairData = pairData;
		pIsReady = true;
	}

	public static void SetString(string key, string value)
	{
		if (SaveDataToPlayerPrefsOnly()) {
			PlayerPrefs.SetString (key, value);
		} else {
			SetValueToPairData (key, value.ToString());
		}
	}

	public static void SetInt(string key, int value)
	{
		// Guests write PlayerPrefs; everyone else writes only PairData, and while pPairData is
		// still null neither store is written.
		if (SaveDataToPlayerPrefsOnly()) {
			PlayerPrefs.SetInt (key, value);
		} else {
			SetValueToPairData (key, value.ToString());
		}
	}
	
	public static void SetFloat(string key, float value)
	{
		if (SaveDataToPlayerPrefsOnly()) {
			PlayerPrefs.SetFloat (key, value);
		} else {
			SetValueToPairData (key, value.ToString());
		}
	}

	/// <summary>
	/// Takes the PlayerPrefs value only when local-only reading applies, then lets
	/// GetValueFromPairData replace it. int.TryParse sets retVal to 0 on failure, so an unparsable
	/// stored value reads as 0, not defaultVal.
	/// </summary>
	public static int GetInt(string key, int defaultVal = 0)
	{
		int retVal = defaultVal;
		if (GetDataFromPlayerPrefsOnly ()) {
			retVal = PlayerPrefs.GetInt (key, defaultVal);
		}

		string modifiedData = GetValueFromPairData(key, retVal.ToString ());
		int.TryParse (modifiedData, out retVal);
		return retVal;

	}
	
	public static float GetFloat(string key, float defaultVal = 0.0f)
	{
		float retVal = defaultVal;
		if (GetDataFromPlayerPrefsOnly ()) {
			retVal = PlayerPrefs.GetFloat (key, defaultVal);
		}


		string modifiedData = GetValueFromPairData(key, retVal.ToString ());
		float.TryParse (modifiedData, out retVal);
		return retVal;
	}

	/// <summary>
	/// Returns defaultVal, which may be null, when neither store has the key.
	/// </summary>
	public static string GetString(string key, string defaultVal = null)
	{
		string retVal = defaultVal;
		if (GetDataFromPlayerPrefsOnly ()) {
			retVal = PlayerPrefs.GetString (key, defaultVal);
		}
		return GetValueFromPairData (key, retVal);
	}

	/// <summary>
	/// Returns the given fallback when there is no record, no network, no LoginManager, or guest
	/// mode. If the record is unsynced, or the value is empty or carries a not-found or
	/// invalid-list marker, an existing PlayerPrefs key is first copied into PairData and the
	/// fallback is still returned.
	/// </summary>
	private static string GetValueFromPairData(string key, string valueSavedInPlayerPrefs)
	{
		if (pInstance.pPairData == null || Application.internetReachability == NetworkReachability.NotReachable || LoginManager.pInstance == null
		    || LoginManager.pInstance._IsPlayAsGuestChecked)
		{
			return valueSavedInPlayerPrefs;
		}
		string modifiedData = pInstance.pPairData.GetValue(key);
		if (pInstance.pPairData.GetValue("Synced").Equals("___VALUE_NOT_FOUND___")|| string.IsNullOrEmpty(modifiedData)
		    || modifiedData.Contains("___VALUE_NOT_FOUND___") || modifiedData.Contains("LIST_NOT_VALID")) {
			if (PlayerPrefs.HasKey(key) && LoginManager.pInstance._IsPlayAsGuestChecked == false) {
				SetValueToPairData(key, valueSavedInPlayerPrefs);
			}
			return valueSavedInPlayerPrefs;
		}
		
		return modifiedData;
	}

	private static bool SaveDataToPlayerPrefsOnly()
	{
		if (LoginManager.pInstance._IsPlayAsGuestChecked) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Local reads apply when there is no user ID, no connection, guest mode, no record, or a
	/// record without "Synced".
	/// </summary>
	private static bool GetDataFromPlayerPrefsOnly()
	{
		if (UserInfo.pInstance == null || String.IsNullOrEmpty (UserInfo.pInstance.UserID) || !UtUtilities.IsConnectedToWWW ()) {
			return true;
		} else if (LoginManager.pInstance._IsPlayAsGuestChecked) {
			return true;
		}
		if (pInstance.pPairData == null || pInstance.pPairData.GetValue("Synced").Equals("___VALUE_NOT_FOUND___")) {
			return true;
		}
		return false;
	}

	private static void SetValueToPairData(string key, string value)
	{
		if (pInstance.pPairData == null || SaveDataToPlayerPrefsOnly()) {
			return;
		}
		pInstance.pPairData.SetValue (key, value.ToString());
	}

	/// <summary>
	/// Copies a PlayerPrefs value into the record as text only when the key exists; a type other
	/// than int, float or string stores an empty string.
	/// </summary>
	private void ConvertPlayerPrefsToPairData(string key, Type type)
	{
		if (PlayerPrefs.HasKey(key)) {
			string value = string.Empty;
			if (type == typeof(int)) {
				value = PlayerPrefs.GetInt (key).ToString ();
			} else if (type == typeof(float)) {
				value = PlayerPrefs.GetFloat(key).ToString();
			} else if (type == typeof(string)) {
				value = PlayerPrefs.GetString (key);
			}
			pPairData.SetValue(key, value.ToString());
		}
	}

	/// <summary>
	/// Shows at most one message, with the no-network one taking priority over the not-logged-in
	/// one. Returns true when a message was shown, and the OK press sends OnPromptMsgDBOK to
	/// messageObject.
	/// </summary>
	public static bool ShowOfflineOrConnectionErrorDB(GameObject messageObject) {
		if (!UtUtilities.IsConnectedToWWW ()) {
			GameUtilities.DisplayOKMessage ("PfUiGenericDB", pInstance._NoNetworkMsg.GetLocalizedString(), messageObject, "OnPromptMsgDBOK");
			return true;
		} else if (UserInfo.pInstance == null || string.IsNullOrEmpty(UserInfo.pInstance.UserID)) {
			GameUtilities.DisplayOKMessage ("PfUiGenericDB", pInstance._OfflineUserMsg.GetLocalizedString(), messageObject, "OnPromptMsgDBOK");
			return true;
		}
		return false;
	}
}
