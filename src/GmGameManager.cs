using System;
using UnityEngine;

/// <summary>
/// Base of a game's manager: lives, health, pause and the HUD object it drives by messages.
/// </summary>
public class GmGameManager : MonoBehaviour
{
	public GameObject _HUDObject;
	public int _AchievementID;
	public int _GameModuleID;
	public string _GameModuleName;
	public int _InitHealthNum;
	public int _Lives;
	public bool _Paused;

	public virtual void ResetGame()
	{
		throw new NotImplementedException();
	}

	public virtual void OnLevelReady()
	{
		throw new NotImplementedException();
	}

	public virtual void OnStartGame()
	{
		throw new NotImplementedException();
	}

	public virtual void OnHealthUpdate(int health)
	{
		throw new NotImplementedException();
	}

	public virtual void OnTimeUp()
	{
		throw new NotImplementedException();
	}

	public virtual void PauseGame(bool t)
	{
		throw new NotImplementedException();
	}

	public virtual void OnExit()
	{
		throw new NotImplementedException();
	}
}
