using UnityEngine;
using System;

/// <summary>
/// Checks the server for messages waiting for the user (challenges, global notices) and shows them.
/// </summary>
public class WsUserMessage : MonoBehaviour
{
	public enum Type
	{
		GLOBAL,
		CHALLENGE
	}

	private static WsUserMessage mInstance = null;

	public static WsUserMessage pInstance
	{
		get { return mInstance; }
	}

	/// <summary>
	/// While set, message pop-ups hold their expiry countdown.
	/// </summary>
	public static bool pPauseMessages
	{
		get;
		set;
	}

	void Awake()
	{
		mInstance = this;
	}

	public void ReCheckUserMessage()
	{
		throw new NotImplementedException("user messages come with the server stand-in: next issue");
	}
}
