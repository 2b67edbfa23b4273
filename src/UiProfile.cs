using System;
using UnityEngine;

/// <summary>
/// The profile screen (opened from bundles in the social scene). pInstance is null while no
/// profile is open. _ProfileToReg asks the title screen to open registration on return.
/// </summary>
public class UiProfile : UiInterface
{
	public static bool _ProfileToReg = false;

	public static UiProfile pInstance { get; private set; }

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

	public static void ShowProfile(string userID)
	{
		throw new NotImplementedException();
	}

	public static void ShowProfile(string userID, GameObject callBackObject)
	{
		throw new NotImplementedException();
	}

	public static void ShowProfile(string userID, GameObject callBackObject, UiItem sourceItem)
	{
		throw new NotImplementedException();
	}

	public static void SetCallBackObject(GameObject callBackObject)
	{
		throw new NotImplementedException();
	}

	public void CloseUI()
	{
		throw new NotImplementedException();
	}

	public void ShowBecomeAMemberMessage()
	{
		throw new NotImplementedException();
	}
}
