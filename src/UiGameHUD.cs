using UnityEngine;

/// <summary>
/// Base HUD of a game: score, timer, health, lives, question and count-down items. The game
/// manager drives it by messages (SendMessage), and the HUD reports to _EventObject:
/// OnStartCountDown, OnStartGame (count-down over), OnHealthUpdate(health), OnTimeUp, OnGameOver.
/// Items: "BtnBack", "BtnHelp", "AniCountDown", "AniGameOver", "QuestionGroup" (child "TxtQuestion"),
/// "ScoreGroup" (child "TxtScore"), "TimerGroup" (child "TxtTimer"), "LivesGroup" (child "TxtLives"),
/// "HealthGroup" (children: a background, then "TxtHealth").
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

	private bool mTimerPaused;
	private int mLives;
	private GmGameManager mGame;

	public override void Initialize()
	{
		base.Initialize();
		mBackBtn = FindItem("BtnBack");
		mHelpBtn = FindItem("BtnHelp");
		mCountDown = (UiAnim2D)FindItem("AniCountDown");
		mGameOver = FindItem("AniGameOver");
		mQuestionGroup = FindItem("QuestionGroup");
		mQuestionText = mQuestionGroup.FindChildItem("TxtQuestion");
		mScoreGroup = FindItem("ScoreGroup");
		mTimerGroup = FindItem("TimerGroup");
		mLivesGroup = FindItem("LivesGroup");
		mHealthGroup = FindItem("HealthGroup");
		mHealthItem = mHealthGroup.FindChildItem("TxtHealth");
		mGame = _EventObject != null ? _EventObject.GetComponent<GmGameManager>() : null;
		if(mGame != null)
			ResetHUD(mGame._InitHealthNum, mGame._Lives);
	}

	/// <summary>
	/// A new game: full health, the lives given, score 0, no timer, no count-down or game over.
	/// </summary>
	public void ResetHUD(int maxHealth, int lives)
	{
		mMaxHealthCount = maxHealth;
		mHealthCount = maxHealth;
		mScore = 0;
		mTimerOn = false;
		mTimerPaused = false;
		mTimer = 0;
		mCountDown.Stop();
		mCountDown.SetVisibility(false);
		mGameOver.SetVisibility(false);
		SetLives(lives);
		ShowNumbers();
	}

	public override void Update()
	{
		base.Update();
		// The timer stands still while the game is paused.
		if(mTimerOn && !mTimerPaused && !(mGame != null && mGame._Paused))
		{
			mTimer -= Time.deltaTime;
			if(mTimer <= 0)
			{
				mTimer = 0;
				// The timer counts as running while OnTimeUp runs (a question cleared there does not
				// start it again); it stops after, unless OnTimeUp set a new time.
				_EventObject.SendMessage("OnTimeUp", SendMessageOptions.DontRequireReceiver);
				if(mTimer <= 0)
					mTimerOn = false;
			}
			ShowNumbers();
		}
	}

	private void ShowNumbers()
	{
		mScoreGroup.FindChildItem("TxtScore").SetText(mScore.ToString());
		mTimerGroup.FindChildItem("TxtTimer").SetText(Mathf.CeilToInt(mTimer).ToString());
		mHealthItem.SetText(mHealthCount + "/" + mMaxHealthCount);
		mLivesGroup.FindChildItem("TxtLives").SetText(mLives.ToString());
	}

	public int GetScore()
	{
		return mScore;
	}

	public virtual void AddScore(int ds)
	{
		mScore += ds;
		ShowNumbers();
	}

	public float GetTimer()
	{
		return mTimer;
	}

	public void SetTimer(float inTime)
	{
		mTimer = inTime;
		ShowNumbers();
	}

	public void StartTimer()
	{
		mTimerOn = true;
		mTimerPaused = false;
	}

	public virtual void PauseTimer(bool t)
	{
		mTimerPaused = t;
	}

	/// <summary>
	/// Shows the HUD and plays the count-down; the game manager prepares the level meanwhile.
	/// </summary>
	public virtual void StartCountDown()
	{
		SetVisibility(true);
		mCountDown.SetVisibility(true);
		mCountDown.Play(0, 1, 1f);
		if(_CountDownSFX != null)
			SnChannel.Play(_CountDownSFX, "HUD_Pool", true);
		_EventObject.SendMessage("OnStartCountDown", SendMessageOptions.DontRequireReceiver);
	}

	public virtual void SetQuestion(string question)
	{
		mQuestionText.SetText(question);
	}

	// Messages of the game manager (SendMessage) with no method in the game's HUD.

	/// <summary>
	/// Adds inDelta to the health (between 0 and the maximum) and tells the game manager.
	/// </summary>
	public void UpdateHealth(int inDelta)
	{
		mHealthCount = Mathf.Clamp(mHealthCount + inDelta, 0, mMaxHealthCount);
		ShowNumbers();
		_EventObject.SendMessage("OnHealthUpdate", mHealthCount, SendMessageOptions.DontRequireReceiver);
	}

	public void SetLives(int inLives)
	{
		mLives = inLives;
		ShowNumbers();
	}

	/// <summary>
	/// The game-over item grows in; when it has, the game manager hears OnGameOver.
	/// </summary>
	public void ShowGameOver()
	{
		mTimerOn = false;
		if(_GameOverSound != null)
			SnChannel.Play(_GameOverSound, "HUD_Pool", true);
		mGameOver.SetVisibility(true);
		mGameOver.ScaleTo(Vector2.zero, mGameOver.GetScale(), 1f);
	}

	// Ends of item animations (count-down, game over).

	public override void OnAnimEnd(UiAnim2D item, int aidx)
	{
		if(item == mCountDown)
		{
			mCountDown.SetVisibility(false);
			_EventObject.SendMessage("OnStartGame", SendMessageOptions.DontRequireReceiver);
		}
	}

	public override void EndScaleTo(UiItem item)
	{
		if(item == mGameOver)
		{
			mGameOver.SetVisibility(false);
			_EventObject.SendMessage("OnGameOver", SendMessageOptions.DontRequireReceiver);
		}
	}
}
