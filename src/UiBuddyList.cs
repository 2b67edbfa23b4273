using System;
using UnityEngine;

/// <summary>
/// The buddy list screen (opened from a bundle in the social scene). pInstance is null while no
/// buddy list is open.
/// </summary>
public class UiBuddyList : UiInterface
{
	public static UiBuddyList pInstance { get; private set; }

	public BuddyListPage pCurrenPage { get; private set; }

	public override void Awake()
	{
		base.Awake();
		pInstance = this;
	}

	public override void OnDestroy()
	{
		base.OnDestroy();
		if (pInstance == this)
		{
			pInstance = null;
		}
	}

	public static void ShowBuddyList(string resourceName)
	{
		throw new NotImplementedException();
	}

	public void FlashChallengeButton()
	{
		throw new NotImplementedException();
	}
}
