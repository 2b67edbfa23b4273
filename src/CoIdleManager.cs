using UnityEngine;
using System;

/// <summary>
/// Plays a screen's idle animations.
/// </summary>
public class CoIdleManager : MonoBehaviour
{
	public void StartIdles()
	{
		throw new NotImplementedException("username screen: later issue");
	}

	public void OnIdlePlay()
	{
		throw new NotImplementedException("username screen: later issue");
	}
}
