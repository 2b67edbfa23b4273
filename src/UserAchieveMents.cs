using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The user's achievements in groups (dodge enemies, destroy enemies, challenge players ...),
/// each with its levels and the quantity that completes it.
/// </summary>
public class UserAchieveMents : MonoBehaviour
{
	public List<AchievementGroup> _AchGrp;
	public bool _IsCheatActivated;

	public bool IsAchieveMentListReady { get; private set; }

	public void Initialize()
	{
		throw new NotImplementedException();
	}

	public void ProcessAchieveMents(AchieveMentType inType)
	{
		throw new NotImplementedException();
	}

	public void ProcessAchieveMents(AchieveMentType inType, int inCount)
	{
		throw new NotImplementedException();
	}

	public class AchievementGroup
	{
		public AchievementInfo[] _Info;
		public QuantityInfo _QuantityInfo;
	}

	public class AchievementInfo
	{
		public string _AchievementTitleName;
		public int _AchievementTextID;
		public string _AchievementDesc;
		public int _AchievementDescTextID;
		public string _StringToAppend;
		public bool _IsOfTypeAchievement;
		public bool _IsAchievementCompleted;
	}

	public class QuantityInfo
	{
		public int MaxQuantity;
	}
}
