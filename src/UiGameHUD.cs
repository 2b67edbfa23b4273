using System;
using UnityEngine;

/// <summary>
/// Base HUD of a game: score, timer, health, lives, question and count-down items. The game
/// manager drives it by messages (SendMessage), and the HUD reports to _EventObject.
/// </summary>
public class UiGameHUD : UiInterface
{
	public GameObject _EventObject;
	public AudioClip _CountDownSFX;
	public AudioClip _GameOverSound;
	public float _SlideDuration;
	// Screen size the HUD layout is made for.
	public float _ScreenHorRes;
	public float _ScreenVerRes;

	protected UiItem mBackBtn;
	protected UiItem mHelpBtn;
	protected UiAnim2D mCountDown;
	protected UiItem mGameOver;
	protected UiItem mQuestionGroup;
	protected UiItem mQuestionText;
	protected UiItem mScoreGroup;
	protected UiItem mTimerGroup;
	protected UiItem mLivesGroup;
	protected UiItem mHealthGroup;
	protected UiItem mHealthItem;
	protected int mScore;
	protected float mTimer;
	protected bool mTimerOn;
	protected int mHealthCount;
	protected int mMaxHealthCount;

	public override void Initialize()
	{
		throw new NotImplementedException();
	}

	public override void Update()
	{
		throw new NotImplementedException();
	}

	public int GetScore()
	{
		throw new NotImplementedException();
	}

	public virtual void AddScore(int ds)
	{
		throw new NotImplementedException();
	}

	public float GetTimer()
	{
		throw new NotImplementedException();
	}

	public void SetTimer(float inTime)
	{
		throw new NotImplementedException();
	}

	public void StartTimer()
	{
		throw new NotImplementedException();
	}

	public virtual void PauseTimer(bool t)
	{
		throw new NotImplementedException();
	}

	public virtual void StartCountDown()
	{
		throw new NotImplementedException();
	}

	public virtual void SetQuestion(string question)
	{
		throw new NotImplementedException();
	}

	// Messages of the game manager (SendMessage) with no method in the game's HUD.

	public void UpdateHealth(int inDelta)
	{
		throw new NotImplementedException();
	}

	public void SetLives(int inLives)
	{
		throw new NotImplementedException();
	}

	public void ShowGameOver()
	{
		throw new NotImplementedException();
	}

	// Ends of item animations (count-down, game over).

	public override void OnAnimEnd(UiAnim2D item, int aidx)
	{
		throw new NotImplementedException();
	}

	public override void EndScaleTo(UiItem item)
	{
		throw new NotImplementedException();
	}
}
