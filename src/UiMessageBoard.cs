using System;
using UnityEngine;

/// <summary>
/// The message board screen. pInstance is null while no board is open.
/// </summary>
public class UiMessageBoard : UiInterface
{
	public static UiMessageBoard pInstance { get; private set; }
	public static string pUserID { get; private set; }

	public UiUserStatusPost pPostUI { get; private set; }
	public bool pFakeMessageBoard { get; private set; }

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

	public static void ShowBoard()
	{
		throw new NotImplementedException();
	}

	public static void SetCallBackObject(GameObject callBackObject)
	{
		throw new NotImplementedException();
	}

	public void ProcessMessageType(CombinedMessageType type)
	{
		throw new NotImplementedException();
	}

	public void ProcessMessageType(CombinedMessageType type, int messageSubType)
	{
		throw new NotImplementedException();
	}

	public void FakeMessageBoard(bool fake)
	{
		throw new NotImplementedException();
	}

	public void ShowPostUI()
	{
		throw new NotImplementedException();
	}

	public void Close()
	{
		throw new NotImplementedException();
	}
}
