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

	// Lives a game starts with (the inspector value, taken at the first reset).
	private int mInitLives = -1;

	/// <summary>
	/// A new game: the starting lives, not paused, and the HUD reset to full health and score 0.
	/// </summary>
	public virtual void ResetGame()
	{
		if(mInitLives < 0)
			mInitLives = _Lives;
		_Lives = mInitLives;
		_Paused = false;
		UiGameHUD hud = _HUDObject.GetComponent<UiGameHUD>();
		if(hud != null)
			hud.ResetHUD(_InitHealthNum, _Lives);
	}

	public virtual void OnLevelReady()
	{
	}

	/// <summary>
	/// The count-down is over: play.
	/// </summary>
	public virtual void OnStartGame()
	{
		_Paused = false;
	}

	public virtual void OnHealthUpdate(int health)
	{
	}

	public virtual void OnTimeUp()
	{
	}

	public virtual void PauseGame(bool t)
	{
		_Paused = t;
	}

	public virtual void OnExit()
	{
	}
}
