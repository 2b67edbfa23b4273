using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The user's achievements in groups, one per AchieveMentType (the group's index is the type's
/// value): each group's levels (_Info) with the count that completes each (_Quantity) and the
/// group's largest count (_QuantityInfo.MaxQuantity). The groups and levels are the prefab's
/// ("PfUserAchieveMents"); which levels the user has done comes from the server (Initialize).
/// ProcessAchieveMents counts: a count handed in is the caller's running total (enemies dodged or
/// destroyed, players challenged); without one, each call counts one more, kept per user under the
/// key UserID + _StringToAppend (PairDataPlayerPrefs); after a cheat (_IsCheatActivated) the group
/// is counted full. A level reached is awarded (UserAchievementTask.Set with its _AchievementID)
/// and its pop-up (_PopUpPrefab, UiPopUpAchieveMents) slides in, one at a time; when it has slid
/// out it goes to GameSettings' slide board, which the achievement board lists.
/// </summary>
public class UserAchieveMents : MonoBehaviour
{
	public List<AchievementGroup> _AchGrp;
	public bool _IsCheatActivated;
	public GameObject _PopUpPrefab;

	private Queue<AchievementInfo> mPendingPopUps = new Queue<AchievementInfo>();
	private UiPopUpAchieveMents mPopUp;

	public bool IsAchieveMentListReady { get; private set; }

	public void Initialize()
	{
		WsWebService.GetUserAchievements(ServiceEventHandler, null);
		UserRankData.Load();
	}

	private void ServiceEventHandler(WsServiceType inType, WsServiceEvent inEvent, float inProgress, object inObject, object inUserData)
	{
		if (inEvent != WsServiceEvent.COMPLETE)
		{
			return;
		}
		List<int> done = new List<int>((int[])inObject);
		foreach (AchievementGroup group in _AchGrp)
		{
			foreach (AchievementInfo info in group._Info)
			{
				info._IsAchievementCompleted = done.Contains(info._AchievementID);
			}
		}
		IsAchieveMentListReady = true;
	}

	public void ProcessAchieveMents(AchieveMentType inType)
	{
		ProcessAchieveMents(inType, 0);
	}

	public void ProcessAchieveMents(AchieveMentType inType, int inCount)
	{
		AchievementGroup group = _AchGrp[(int)inType];
		int count = inCount;
		if (_IsCheatActivated)
		{
			_IsCheatActivated = false;
			count = group._QuantityInfo.MaxQuantity;
		}
		else if (count <= 0)
		{
			string key = UserInfo.pInstance.UserID + group._Info[0]._StringToAppend;
			count = Mathf.Min(PairDataPlayerPrefs.GetInt(key, 0) + 1, group._QuantityInfo.MaxQuantity);
			PairDataPlayerPrefs.SetInt(key, count);
		}

		foreach (AchievementInfo info in group._Info)
		{
			if (!info._IsAchievementCompleted && count >= info._Quantity)
			{
				info._IsAchievementCompleted = true;
				UtDebug.Log("UserAchieveMents: " + info._AchievementTitleName + " done");
				UserAchievementTask.Set(info._AchievementID, count, string.Empty);
				mPendingPopUps.Enqueue(info);
			}
		}
	}

	void Update()
	{
		if (mPopUp != null && mPopUp.IsSlidingCompleted)
		{
			GameSettings.pInstance.SlideCompletedAchiveMents(mPopUp.gameObject);
			mPopUp = null;
		}
		if (mPopUp == null && mPendingPopUps.Count > 0)
		{
			AchievementInfo info = mPendingPopUps.Dequeue();
			GameObject popUp = (GameObject)Instantiate(_PopUpPrefab);
			DontDestroyOnLoad(popUp);
			mPopUp = popUp.GetComponent<UiPopUpAchieveMents>();
			mPopUp.mAchTexId = info._AchievementTextID;
			mPopUp.mAchTex = info._AchievementTitleName;
			mPopUp.StartSliding();
		}
	}

	[System.Serializable]
	public class AchievementGroup
	{
		public AchievementInfo[] _Info;
		public QuantityInfo _QuantityInfo;
	}

	[System.Serializable]
	public class AchievementInfo
	{
		public int _AchievementID;
		public string _AchievementTitleName;
		public int _AchievementTextID;
		public string _AchievementDesc;
		public int _AchievementDescTextID;
		public string _StringToAppend;
		public int _Quantity;
		public bool _IsOfTypeAchievement;
		public bool _IsAchievementCompleted;
	}

	[System.Serializable]
	public class QuantityInfo
	{
		public int MaxQuantity;
	}
}
