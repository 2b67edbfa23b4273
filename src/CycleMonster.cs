/*
 * Drives a boss that rides the track splines with the player's cycle, copying the player's roll
 * each frame and holding a chosen gap ahead of it. TransitToNextAction steps through
 * _ActionSequense; each move runs in MOVE_TARGET until Update sees the target gap reached, and
 * then OnMovementEnd enters either the MATH state or a firing loop of ATTACK, GET_DAMAGE and
 * ANTICIPATE, timed by two countdowns. During MATH, DisplayAnswers puts answers on the arms and
 * CheckForAnswer raycasts screen taps to blow arms off and play effects. Animation state lives in
 * mCurAnimType; the defeat clip shrinks the boss, drives it away and calls ProcessGameOver when it
 * ends.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Big boss for Content Monster game type.
/// </summary>
public class CycleMonster : SplineControl
{
	#region Member Variables
	
	//Serializable
	public CycleMonsterArm [] _Arms;
	/// <summary>
	/// Applied by SetPosOnSpline after the roll, so the offset is measured in the rolled frame.
	/// </summary>
	public Vector3 _Offset;
	public float _PlayerDistance_Math = 3.0f;
	public float _PlayerDistance_RapidFire = 20.0f;
	/// <summary>
	/// Multiplies the player's speed while the boss is more than 0.5 units short of its target gap.
	/// </summary>
	public float _MoveSpeedMultiplier = 3.0f;
	/// <summary>
	/// An absolute target speed set when ESCAPE starts, not a multiple of the player's speed.
	/// </summary>
	public float _EscapeSpeed = 2.0f;
	public GameObject _AnswerText;
	public Vector3 _AnswerScale;
	public GameObject _AnswerImage;
	public GameObject _CorrectExplosionParticle;
	public GameObject _IncorrectExplosionParticle;
	public AudioClip _ExplosionSound;
	public AudioClip _CorrectSound;
	public AudioClip _IncorrectSound;
	public Transform _Eye;
	public GameObject _PointText;
	public CycleMonsterType _Type;
	public CycleShooting _ShootingData;
	public CycleMonsterActionData[] _ActionSequense;
	public string _IdleAnimName = "Idle";
	public string _ThrowAnimName = "Throw";
	public string _DefaultHitAnim = "Hit";
	public string[] _HitAnimLeft;
	public string[] _HitAnimRight;
	public string _DefeatAnimName = "Defeat";
	
	/// <summary>
	/// Range for the random delay before the first volley and between volleys in ATTACK.
	/// </summary>
	public CycleMinMax _AttackInterval;
	/// <summary>
	/// A percentage: lower accuracy raises the lowest deviation a shot can get, e.g. 60 gives at
	/// least 40 before scaling.
	/// </summary>
	public float _AttackAccuracy = 60.0f;
	public CycleMinMax _NumShotsPerFire;
	
	/// <summary>
	/// ANTICIPATE waits a random time between half this value and this value when entered from
	/// ATTACK.
	/// </summary>
	public float _AnticipationAfterAttackMax = 0.5f;
	/// <summary>
	/// ANTICIPATE delay range, from half to the full value, when entered from any state other than
	/// ATTACK.
	/// </summary>
	public float _AnticipationAfterDamageMax = 0.2f;
	/// <summary>
	/// How long GET_DAMAGE lasts before it moves to ANTICIPATE.
	/// </summary>
	public float _DamageTimerMax = 0.8f;
	/// <summary>
	/// Cap, in degrees, on how far a shot's target roll can be pushed off the player's roll.
	/// </summary>
	public float _MaxDeviation = 90f;
	
	/// <summary>
	/// Fraction of the starting scale reached when the defeat clip's normalized time hits 1.
	/// </summary>
	public float _DeathAnimScalePercentage = 0.7f;
	public float _DeathAnimTranslateSpeed = 3f;
	
	public int _BigBossMovementDuration = 3;
	/// <summary>
	/// Applied to the current mTargetSpeed when a MOVE_FORWARD starts, e.g. 10 becomes 20.
	/// </summary>
	public int _BigBossMovementSpeedMultiplier = 2;
	/// <summary>
	/// Target gap ahead of the player for the RAPID_FIRE move.
	/// </summary>
	public int _BigBossMovementDist = 34;
	
	//status variables
	[System.NonSerialized]
	public CycleMonsterState _State;
	/// <summary>
	/// Lowered by TakeDamage in every state except MATH.
	/// </summary>
	[System.NonSerialized]
	public float _Health = 100.0f;
	/// <summary>
	/// Copied from the player's pRotation each Update; it rolls the boss and is the starting roll
	/// of each projectile.
	/// </summary>
	private float mRotation;
	/// <summary>
	/// Countdown to the next volley while in ATTACK.
	/// </summary>
	private float mExecutionTimer;
	/// <summary>
	/// Countdown that ends GET_DAMAGE and ANTICIPATE.
	/// </summary>
	private float mDicisionTimer;
	/// <summary>
	/// ATTACK fires only while this is set, and reads its CycleController for the aim.
	/// </summary>
	private GameObject mTarget;
	private GameObject mCurrentBullet;
	private CycleMonsterActions mCurrentAction;
	/// <summary>
	/// When true, Update adjusts speed to hold mDistanceFromPlayer, except in MOVE_TARGET or during
	/// ESCAPE.
	/// </summary>
	private bool mKeepDistance = false;
	/// <summary>
	/// Target gap in spline units, boss position minus player position, so positive means the boss
	/// is ahead.
	/// </summary>
	private float mDistanceFromPlayer;
	/// <summary>
	/// Stays -1 until the first TransitToNextAction, and keeps rising after the sequence runs out.
	/// </summary>
	private int mCurrentActionIndex = -1;
	/// <summary>
	/// Written to Speed every Update.
	/// </summary>
	private float mTargetSpeed;
	
	//Anim Specific
	private MonsterAnimType mCurAnimType;
	/// <summary>
	/// Captured when DEFEAT starts, as the base for the shrink.
	/// </summary>
	private Vector3 mMonsterOrgScale = new Vector3(0f, 0f, 0f); 
	private bool mMonsterStartDefeatEffect = false;
	
	/// <summary>
	/// Target gap for the MOVE_BACKWARD move used by the MATH action.
	/// </summary>
	private int mBigBossContentDist = 3;	//This is min distance (as a content)
	/// <summary>
	/// Tells MOVE_TARGET whether it waits for the gap to grow to the target or to shrink to it.
	/// </summary>
	private BigBossMovements mInCurMovement;
	/// <summary>
	/// Picks the left or right hit clip list for the next HIT animation.
	/// </summary>
	private bool mIsLeftArmBlown = true;
	
	/// <summary>
	/// Every projectile FireAt spawns; RemoveAllBossFiredBullets destroys them and empties the
	/// list.
	/// </summary>
	private List<GameObject> mListOfMonsterFiredObjs = new List<GameObject>();
	#endregion
	#region Start

	/// <summary>
	/// base.Start runs first, and then each arm gets the shared answer text, scale and image.
	/// </summary>
	override public void Start()
	{

		base.Start();

		for (int i=0; i<_Arms.Length; i++)
			_Arms[i].Start(_AnswerText, _AnswerScale, _AnswerImage);

	}

	#endregion
	#region Update

	override public void SetPosOnSpline(float p)
	{
		//Must do before Base since calls FollowOnSpline, more like update
		if (p >= mSpline.mLinearLength)
		{
			// Past the end of the current spline the surplus carries onto the spline of the second
			// track in the list: with a length of 100 and p of 103, the boss lands at 3 on that
			// spline. With no second track it stops at the end.
			if (CycleGameManager.pInstance._TrackList[1] != null)
			{
				p -= mSpline.mLinearLength;
				CycleTrack track = CycleGameManager.pInstance._TrackList[1].GetComponent<CycleTrack>();
				SetSpline(track.mSpline);
			}
			else
			{
				p = mSpline.mLinearLength;
			}
		}
		
		base.SetPosOnSpline(p);
		// Rolls about the spline's forward axis by mRotation, the player's roll copied in Update.
		transform.RotateAround(transform.position, transform.forward, mRotation);
		//apply offset after rotation
		transform.Translate(_Offset);
	}

	override public void Update()
	{
		// Nothing moves or counts down while paused or before a spline is set.
		if (mSpline == null || CycleGameManager.pInstance._Paused)
			return;

		if (mMonsterStartDefeatEffect)
		{
			// The shrink starts only once the defeat clip has begun. At a normalized time of 0.5,
			// a player speed of 10 and the default translate speed of 3, Speed is 1.5 × 10 × 3 =
			// 45. It is set ahead of base.Update, and later in the method Speed is set again from
			// mTargetSpeed.
			if (GetComponent<Animation>()[_DefeatAnimName].normalizedTime > 0f)
			{
				float normalizedTime = GetComponent<Animation>()[_DefeatAnimName].normalizedTime;
				normalizedTime = (normalizedTime > 1f) ? 1f : normalizedTime;
				Vector3 newScale = Vector3.Lerp(mMonsterOrgScale, mMonsterOrgScale * _DeathAnimScalePercentage, normalizedTime);
				transform.localScale = newScale;
				
				//move away effect
				Speed = (1f + normalizedTime) * CycleGameManager.pInstance._CycleController.Speed * _DeathAnimTranslateSpeed;
			}	
		}
		
		mRotation = CycleGameManager.pInstance._CycleController.pRotation;

		base.Update();
		// A stopped boss re-runs SetPosOnSpline at its own position, which refreshes its roll and
		// offset.
		if (this.Speed == 0.0f)
		{
			SetPosOnSpline(CurrentPos);
		}
		
		foreach (CycleMonsterArm arm in _Arms)
		{
			arm.Update();
		}
		
		// Both timers run every frame whatever the state, so a state entered later starts from the
		// value SwitchState gives it.
		mExecutionTimer -= Time.deltaTime;
		mDicisionTimer -= Time.deltaTime;
		
		float boss2player = 0.0f;
		// Three bands around the target gap: more than 0.5 short speeds up, more than 0.5 past
		// stops, and in between an error above 0.15 matches the player's speed and snaps to the
		// exact gap. With a target of 3 and a gap of 2.4 the boss jumps forward 0.6. Within 0.15
		// the last target speed is kept.
		if (mKeepDistance && _State != CycleMonsterState.MOVE_TARGET && mCurrentAction != CycleMonsterActions.ESCAPE)
		{
			boss2player = DistanceBwTwoSplinePos(CycleGameManager.pInstance._CycleController.mSpline, CycleGameManager.pInstance._CycleController.CurrentPos, mSpline, CurrentPos);

			if (boss2player + 0.5f < mDistanceFromPlayer)
			{
				//speed up, catch up player
				mTargetSpeed = CycleGameManager.pInstance._CycleController.Speed * _MoveSpeedMultiplier;
			}
			else
			if (boss2player - 0.5f > mDistanceFromPlayer)
			{
				//stop, wait player
				mTargetSpeed = 0f;
			}
			else
			{
				if (Mathf.Abs(boss2player - mDistanceFromPlayer) > 0.15f)
				{
					//match and sync up
					mTargetSpeed = CycleGameManager.pInstance._CycleController.Speed;
					float fw = mDistanceFromPlayer - boss2player;
					MoveOnSpline(fw);
				}
			}
		}

		// Every frame ends up with Speed equal to mTargetSpeed, whichever branch set it.
		Speed = mTargetSpeed;
		
		switch (_State)
		{
		case CycleMonsterState.IDLE:
			break;
		case CycleMonsterState.MATH:
			break;
		case CycleMonsterState.GET_DAMAGE:
			if (mDicisionTimer <= 0.0f)
				SwitchState(CycleMonsterState.ANTICIPATE);
			break;
		case CycleMonsterState.ANTICIPATE:
			// The boss stays in ANTICIPATE while the player is spinning out, dead or at game over,
			// or while the rapid-fire info is shown, even after the timer runs out.
			if (mDicisionTimer <= 0.0f && 
				CycleGameManager.pInstance.CurrentState != CycleGameState.DEATH_SPIN &&
				CycleGameManager.pInstance.CurrentState != CycleGameState.DEAD &&
				CycleGameManager.pInstance.CurrentState != CycleGameState.GAME_OVER && 
				!CycleGameManager.pInstance.pRapidFireInfoActive)
				SwitchState(CycleMonsterState.ATTACK);
			break;
		case CycleMonsterState.ATTACK:
			if (mExecutionTimer <= 0.0f)
			{
				// With no target the timer keeps running below zero, so a volley fires on the
				// first frame a target is set.
				if (mTarget != null)
				{

					// With integer arguments Random.Range leaves out _Max, so a range of 1 to 4
					// gives 1 to 3 shots.
					int n = Random.Range(_NumShotsPerFire._Min, _NumShotsPerFire._Max);
					for (int i = 0; i < n; i++)
					{
						float targetRotation = mTarget.GetComponent<CycleController>().pRotation;
						// Example at accuracy 60 and deviation 90: dev is drawn from 40 to 90, say
						// 70; offSet is drawn from 0 to 70, say 50, and scaled to 50 × 90 / 100 =
						// 45 degrees, then capped at _MaxDeviation.
						float dev = (100.0f - _AttackAccuracy);
						dev = Random.Range(dev, _MaxDeviation);
						float offSet = Random.Range(0f, dev);
						offSet = ((offSet * _MaxDeviation) / 100.0f);
						if (offSet > _MaxDeviation)
						{
							offSet = _MaxDeviation;
						}
						
						// An even draw from 0 to 99 adds the offset and an odd one subtracts it,
						// so each side is equally likely.
						targetRotation += (Random.Range(0, 100) % 2 == 0) ? offSet : -offSet;

						//Play Throw anim
						PlayAnim(MonsterAnimType.THROW, WrapMode.ClampForever);

						//fire
						FireAt (targetRotation, mSpline, mCurrentBullet);
					}//end of for

					// The next volley's delay is drawn only after a volley is fired.
					mExecutionTimer = Random.Range(_AttackInterval._Min, _AttackInterval._Max);
				}//if (mTarget != null)
			}//if (mExecutionTimer <= 0.0f)

			break;
		case CycleMonsterState.MOVE_TARGET:
			// Forward moves end once the gap reaches the target and backward moves once it falls
			// to it. The overshoot is taken back first: a forward target of 34 reached at 34.6
			// moves the boss by -0.6.
			float BossDistFromPlayer = DistanceBwTwoSplinePos(CycleGameManager.pInstance._CycleController.mSpline, CycleGameManager.pInstance._CycleController.CurrentPos, mSpline, CurrentPos);
			if (mInCurMovement == BigBossMovements.MOVE_FORWARD)
			{
				if (BossDistFromPlayer >= mDistanceFromPlayer)
				{
					float fw = mDistanceFromPlayer - BossDistFromPlayer;
					MoveOnSpline(fw);

					OnMovementEnd();
				}
			}
			else
			{
				if (BossDistFromPlayer <= mDistanceFromPlayer)
				{
					float fw = mDistanceFromPlayer - BossDistFromPlayer;
					MoveOnSpline(fw);

					OnMovementEnd();
				}
			}
			break;
		}
		
		//update Monster Anim
		if (mCurAnimType != MonsterAnimType.NONE)
			UpdateAnimState();
	}
	
	/// <summary>
	/// keep-distance is cleared first and turned back on only for MATH and RAPID_FIRE. Every
	/// action, ESCAPE included, then leaves the target speed equal to the player's current speed.
	/// </summary>
	private void OnMovementEnd()
	{
		mKeepDistance = false;
		switch (mCurrentAction)
		{
		case CycleMonsterActions.MATH:
			mKeepDistance = true;
			// Projectiles still in flight are destroyed before the answers are shown.
			RemoveAllBossFiredBullets();
			SwitchState(CycleMonsterState.MATH);
			break;
		case CycleMonsterActions.RAPID_FIRE:
			mKeepDistance = true;
			
			//fire when state firing is on
			if(CycleGameManager.pInstance.pRapidFireInfoActive == true) 
			{
				// With the rapid-fire info on screen the boss waits in ANTICIPATE, which does not
				// move to ATTACK until the info is gone.
				SwitchState(CycleMonsterState.ANTICIPATE);
			}
			else
			{
				SwitchState(CycleMonsterState.ATTACK);
			}		
			break;
		case CycleMonsterActions.ESCAPE:
			break;
		}
		mTargetSpeed = CycleGameManager.pInstance._CycleController.Speed;
	}
	
	public void StopFire()
	{
		// Only acts in ATTACK; because _State is still ATTACK during the switch, the wait is drawn
		// from the after-attack range.
		if(_State == CycleMonsterState.ATTACK)
		{
			SwitchState(CycleMonsterState.ANTICIPATE);
			RemoveAllBossFiredBullets();
		}

	}
	
	private void RemoveAllBossFiredBullets()
	{
		foreach(GameObject obj in mListOfMonsterFiredObjs)
		{
			// Entries can be null once a projectile has destroyed itself; those are skipped before
			// the list is cleared.
			if(obj != null)
			{
				CycleMonsterProjectile proj = obj.GetComponent<CycleMonsterProjectile>();
				proj.DestroySelf(true);

			}
		}

		mListOfMonsterFiredObjs.Clear();

	}
	
	#endregion
	#region State
	public void SwitchState (CycleMonsterState state)
	{
		// Asking for the current state does nothing, so timers are not reset by repeated calls.
		if (_State != state)
		{
			switch (state)
			{
			case CycleMonsterState.IDLE:
				break;
			case CycleMonsterState.MATH:
				// The content starts here only from the second action onward.
				if (IsCurActionOtherThanFirstMath())
					CycleGameManager.pInstance.StartContentQuick();
				break;
			case CycleMonsterState.GET_DAMAGE:
				// Entering damage blows off every arm still IDLE.
				foreach (CycleMonsterArm arm in _Arms)
				{
					if (arm._State == CycleMonsterArmState.IDLE)
					{
						arm.BlowOff();
					}
				}
				mDicisionTimer = _DamageTimerMax;

				break;
			case CycleMonsterState.ANTICIPATE:
				// _State still holds the previous state here, which picks the range: a maximum of
				// 0.5 gives 0.25 to 0.5 seconds.
				if (_State == CycleMonsterState.ATTACK)
					mDicisionTimer = Random.Range (_AnticipationAfterAttackMax / 2.0f, _AnticipationAfterAttackMax);
				else
					mDicisionTimer = Random.Range(_AnticipationAfterDamageMax / 2.0f, _AnticipationAfterDamageMax);
				break;
			case CycleMonsterState.ATTACK:
				// The first volley waits one attack interval after ATTACK starts.
				mExecutionTimer = Random.Range(_AttackInterval._Min, _AttackInterval._Max);
				break;
			case CycleMonsterState.MOVE_TARGET:
				break;
			}
			// Assigned last so the cases above can read the state being left.
			_State = state;
		}
	}
	
	/// <summary>
	/// Setup the speed that the monster should be as it transitions or reacts
	/// </summary>
    public void SetTargetSpeed(float speed)
    {
        //save the old target speed
        mPrevTargetSpeed = mTargetSpeed;
        // Only one earlier value is kept, so two calls in a row lose the first speed.
        mTargetSpeed = speed;
    }
	
	/// <summary>
	/// Starting at -1, a RestoreTargetSpeed before any SetTargetSpeed sets mTargetSpeed to -1.
	/// </summary>
	private float mPrevTargetSpeed = -1.0f;
    public void RestoreTargetSpeed()
    {
        mTargetSpeed = mPrevTargetSpeed;
    }
	
	public CycleMonsterActions getCurrentAction()
	{
		// NONE before the first transition and after the index passes the end of the sequence.
		CycleMonsterActions retValue = CycleMonsterActions.NONE;
		
		if(mCurrentActionIndex != -1 && mCurrentActionIndex < _ActionSequense.Length)
		{
				retValue = _ActionSequense[mCurrentActionIndex]._Action;
		}
			
		return retValue;
	}
	
	public int getCurrentActionTimer()
	{
		// 0 in the same cases where getCurrentAction returns NONE.
		int retValue = 0;
		
		if(mCurrentActionIndex != -1 && mCurrentActionIndex < _ActionSequense.Length)
		{
			retValue = _ActionSequense[mCurrentActionIndex]._TimeDuration;
		}
		
		return retValue;
	}

	public void TransitToNextAction()
	{
		// A null sequence leaves the index and state alone. After the last entry the index still
		// rises, the action becomes NONE and the state is left as it was.
		if (_ActionSequense != null) 
		{
			mCurrentActionIndex++;
			if (_ActionSequense.Length > mCurrentActionIndex)
			{
				CycleMonsterActions actionNow = _ActionSequense[mCurrentActionIndex]._Action;
				mCurrentAction = actionNow;
				switch (actionNow)
				{
				case CycleMonsterActions.IDLE:
					SwitchState(CycleMonsterState.IDLE);
					mKeepDistance = false;
					break;
				case CycleMonsterActions.MATH:
					// MATH stops the boss at the content gap of 3 and lets the player close in;
					// the move ends when the gap drops to 3 or below.
					UpdateDistanceFromPlayer(BigBossMovements.MOVE_BACKWARD);
					SwitchState(CycleMonsterState.MOVE_TARGET);
					break;
				case CycleMonsterActions.RAPID_FIRE:
					// RAPID_FIRE speeds the boss up and ends its move once it is 34 units ahead.
					UpdateDistanceFromPlayer(BigBossMovements.MOVE_FORWARD);
					SwitchState(CycleMonsterState.MOVE_TARGET);
					break;
				case CycleMonsterActions.ESCAPE:
					mKeepDistance = false;
					// ESCAPE turns off keep-distance, so this speed is held until something else
					// changes it.
					mTargetSpeed = _EscapeSpeed;
					//when escape, switch to exit state, update more
					SwitchState(CycleMonsterState.ESCAPE);
					break;
				}
			}
			else
			{
				//no actions left, reset monster
				mCurrentAction = CycleMonsterActions.NONE;
			}
		}
	}
	
	public void UpdateDistanceFromPlayer(BigBossMovements inCurMovement)
	{
		if (inCurMovement == BigBossMovements.MOVE_FORWARD)
		{
			//speed up a little bit
			mTargetSpeed *= _BigBossMovementSpeedMultiplier;
			
			mDistanceFromPlayer = _BigBossMovementDist;
		}
		else if (inCurMovement == BigBossMovements.MOVE_BACKWARD)
		{
			mDistanceFromPlayer = mBigBossContentDist;
			// A target speed of 0 makes the player close the gap while the boss waits.
			mTargetSpeed = 0f;		//HACK for patch: Fall back with less distance, essentially stop and cause overlap with player.
		}
		
		mInCurMovement = inCurMovement;
	}
	#endregion
	#region Actions
	public void TakeDamage(float damage)
	{
		// Health is not clamped and can go below zero.
		if (_State != CycleMonsterState.MATH)
		{	//invulnerable during content state
			_Health -= damage;
		}
	}
	
	public void SetTartget(GameObject target)
	{
		mTarget = target;
	}

	public void FireAt(float targetRotation, Spline spline, GameObject bullet)
	{
		{

			// Each shot spawns a projectile through the manager and records it so it can be
			// cleared later.
			GameObject obj = PrProjectileManager.FireAProjectile(gameObject, Vector3.zero, _ShootingData._Projectile);
			mListOfMonsterFiredObjs.Add(obj);

			CycleMonsterProjectile proj = obj.GetComponent<CycleMonsterProjectile>();
			
			// The projectile starts at the boss's current roll and then steers toward
			// targetRotation.
			proj.pRotation = mRotation;
			// A negative speed makes it travel toward lower spline positions.
			proj.SetSpeed(-20.0f);	//Note: Negated since fired from a moving track in a fixed space.
			proj.FlipDirOnBackward = false;
			proj.SetSpline(mSpline);
			// Placed behind the boss by the z start offset: at position 50 with an offset of 2 it
			// starts at 48.
			proj.SetPosOnSpline(CurrentPos - _ShootingData._ProjectileStartOffset.z);
			
			proj.SetRotationTarget(targetRotation);

			// The throw sound comes from the first track in the list and plays once per
			// projectile.
			CycleTrack track = CycleGameManager.pInstance._TrackList[0];
			if (track._BossThrowProjectilesSnd != null)
			{
				SnChannel.Play(track._BossThrowProjectilesSnd, true);
			}
		}
	}
	#endregion
	#region Maths
	
	/// <summary>
	/// The correct answer goes on a random arm that has not been clicked; the other arms get wrong
	/// answers in shuffled order, and once the wrong answers run out the remaining arms reuse random
	/// ones. If every arm is clicked, the do-while loop never ends.
	/// </summary>
	public void DisplayAnswers(List<CmAnswerItem> answers, float time, AssetBundle bundle)
	{
		// A working copy of all answers, from which the correct one is then removed.
		List<CmAnswerItem> wrongAnswers = new List<CmAnswerItem>();
		foreach (CmAnswerItem a in answers)
			wrongAnswers.Add(a);
		
		int indexOfCorrectAns = -1;
		for (int i = 0; i < answers.Count; i++)
		{
			if (answers[i].pbCorrect)
			{
				indexOfCorrectAns = i;
				wrongAnswers.RemoveAt(i);
				break;
			}
		}
		
		// The wrong answers are shuffled through an array, which then becomes their new order.
		CmAnswerItem[] shuffled = wrongAnswers.ToArray();
		UtUtilities.Shuffle(shuffled);
		wrongAnswers = new List<CmAnswerItem>(shuffled);
		
		
		
		int indexOfCorrectArm = -1;
		do
		{
			indexOfCorrectArm = UnityEngine.Random.Range(0, _Arms.Length);
		} while (_Arms[indexOfCorrectArm]._Clicked);
		int index = 0;
		
		for (int i = 0; i < _Arms.Length; i++)
		{
			if (i == indexOfCorrectArm)
			{
				continue;
			}
			
			int indexOfAns = index;
			// Example with 4 arms and 2 wrong answers: if arm 1 gets the correct answer, arms 0
			// and 2 take wrong answers 0 and 1, and arm 3 runs past the end and takes a random
			// wrong one.
			if (indexOfAns >= wrongAnswers.Count)
				indexOfAns = UnityEngine.Random.Range(0, wrongAnswers.Count);
			
			UpdateArm(ref wrongAnswers, indexOfAns, i, bundle);
			
			index++;
		}//for
		
		// The correct answer is read from the original list by its original index.
		UpdateArm(ref answers, indexOfCorrectAns, indexOfCorrectArm, bundle);

	}//DisplayAnswers()
	
	private void UpdateArm(ref List<CmAnswerItem> answers, int indexAns, int armIndex, AssetBundle bundle)
	{
		//value
		bool value = answers[indexAns].pbCorrect;
		//RK
		CmRK rk = answers[indexAns].pRK;
		//display
		//text
		string sText = string.Empty;
		// Text pieces are joined with single spaces, so "3", "+" and "4" become "3 + 4".
		if (answers[indexAns].pText != null && answers[indexAns].pText.Count > 0)
		{
			sText = answers[indexAns].pText[0];
			for (int i = 1; i < answers[indexAns].pText.Count; ++i)
			{
				sText = sText + " " + answers[indexAns].pText[i];
			}
		}
		//image
		Texture image = null;
		// An image is loaded only when there is a bundle and the answer has a "128x128" entry,
		// whose value is used as the asset name.
		if (answers[indexAns].pImage != null && bundle != null && 
			answers[indexAns].pImage.ContainsKey("128x128"))
		{
			string imageURL = answers[indexAns].pImage["128x128"];
			image = (Texture)bundle.LoadAsset(imageURL);
		}
		
		_Arms[armIndex].DisplayAnswer(sText, image, rk, value);
		
		// Clearing the flag makes the arm eligible again in CheckForAnswer and in the correct-arm
		// choice.
		_Arms[armIndex]._Clicked = false;
	}
	
	public CycleMonsterArm CheckForAnswer(Vector2 position)
	{
		// Casts a ray through the tap from the player's camera; only an IDLE arm whose collider is
		// hit counts.
		Ray ray = CycleGameManager.pInstance._CycleController._Camera.GetComponent<Camera>().ScreenPointToRay(position);
		RaycastHit hit;
		if(Physics.Raycast(ray, out hit, Mathf.Infinity))
		{
			foreach (CycleMonsterArm arm in _Arms)
			{
				if (hit.collider == arm._Collider && arm._State == CycleMonsterArmState.IDLE)
				{
					arm.BlowOff();
					// An arm without RK still blows off and plays the explosion, but it returns
					// null and is not marked clicked.
					if(arm._RK == null)
					{
						//play explosion sfx
				        if (_ExplosionSound != null)
				        {
				            SnChannel.Play(_ExplosionSound, true);
				        }
						return null;
					}
					
					if (arm._Correct)
					{//correct
						Instantiate(_CorrectExplosionParticle, transform.position, Quaternion.identity);
						
						//play correct sfx
						if (_CorrectSound != null)
						{
							SnChannel.Play(_CorrectSound, "SFX_Pool", true);
						}

						//Get which arm is blown away
						if (arm._Arm.name.Contains("TargetL"))
							mIsLeftArmBlown = true;
						else
							mIsLeftArmBlown = false;
						
						PlayAnim(MonsterAnimType.HIT, WrapMode.ClampForever);
					}
					else if (_IncorrectSound != null)
					{//play incorrect sfx
						// Wrong-answer effects play only when an incorrect sound is set.
						Instantiate(_IncorrectExplosionParticle, transform.position, Quaternion.identity);
						SnChannel.Play(_IncorrectSound, "SFX_Pool", true);
					}
					
					arm._Clicked = true;
					// Each answered arm tilts the eye 10 degrees more around its x axis.
					_Eye.Rotate(10, 0, 0);
					
					return arm;
				}
			}
		}
		return null;
	}
	
	public void AwardCorrectAnswerPoints(CycleMonsterArm arm, int pointMultiplier)
	{
		// Points per answer come from the lesson table's tfPointsAwarded field at the current
		// content level; 50 with a multiplier of 2 gives "+100".
		int iPoints = CmLessonData.pLessonTable.GetValue<int>(
				CmLessonData.pLessonTable.GetFieldIndex("tfPointsAwarded"), CmLessonData.pContentLevel);
		CycleGameManager.pInstance._HUDObject.SendMessage("AddScore", iPoints*pointMultiplier);
		if (_PointText != null)
		{
			GameObject textGO = Instantiate(_PointText, arm._AnswerText.transform.position, Quaternion.identity) as GameObject;
			TextMesh textMesh = textGO.GetComponent<TextMesh>();
			textMesh.text = string.Format("+{0}", iPoints*pointMultiplier);
			// Parented to the boss so the floating text moves with it.
			textGO.transform.parent = this.transform;
		}
	}
	#endregion
	#region
	public void OnTriggerEnter(Collider c)
	{
		// Any collider whose root carries a CycleProjectile counts, and the projectile is
		// destroyed every time; the boss switches to GET_DAMAGE only from ATTACK and does not call
		// TakeDamage here.
		CycleProjectile proj = c.transform.root.gameObject.GetComponent<CycleProjectile>();
		if (proj != null)
		{
			if (_State == CycleMonsterState.ATTACK)
				SwitchState(CycleMonsterState.GET_DAMAGE);
			proj.DestroySelf(true);
		}
	}
	
	#region Monster Anim
	public bool IsInMathAction()
	{
		// Checks the action, not the state, so it is also true while the boss is still moving into
		// place for MATH.
		if (mCurrentAction == CycleMonsterActions.MATH)
		{
			return true;
		}
		else
			return false;
	}
	
	/// <summary>
	/// Monster play anim function
	/// </summary>
	public bool PlayAnim(MonsterAnimType inAnimType, WrapMode inWrapMode)
	{
		//set cur anim type to the specified type
		mCurAnimType = inAnimType;
		
		// The type is recorded even when the clip is missing and false is returned, so
		// UpdateAnimState keeps checking that type.
		string animname = GetAnimNameOfType(mCurAnimType);
		
		//Play default motion
		if (GetComponent<Animation>().GetClip(animname) != null)
		{
			//Play with specific states
			if (mCurAnimType == MonsterAnimType.HIT)
			{
				// A HIT clip already playing is stopped so the new hit restarts it.
				if (GetComponent<Animation>().IsPlaying(animname))
					GetComponent<Animation>().Stop();
			}
			else if (mCurAnimType == MonsterAnimType.DEFEAT)
			{
				// Starting DEFEAT also turns off keep-distance, so the defeat speed in Update is
				// not overridden by gap-keeping.
				mMonsterOrgScale = transform.localScale;
				mMonsterStartDefeatEffect = true;
				mKeepDistance = false;
				
				// Play the sound for the boss fall.
				CycleTrack track = CycleGameManager.pInstance._TrackList[0];
				if (track._BossFallAwayAfterMathSnd != null)
				{
					SnChannel.Play(track._BossFallAwayAfterMathSnd, true);
				}
			}
			
			//Play anim
			GetComponent<Animation>().CrossFade(animname, 0.2f);
			// ClampForever lets the clip's normalized time go past 1, which is the end signal
			// UpdateAnimState waits for.
			GetComponent<Animation>()[animname].wrapMode = inWrapMode;// Note: IMPORTANT WrapMode is needed for anims to stop at the end.
			
			return true;
		}//end of if (GetComponent<Animation>().GetClip(animname) != null)
		
		return false;
	}
	
	/// <summary>
	/// Returns the monster to idle once the current anim has finished.
	/// </summary>
	public void UpdateAnimState()
	{
		// Once the current clip's normalized time passes 1, DEFEAT ends the game with a true
		// argument, and every type then goes back to the looping idle clip.
		string animname = GetAnimNameOfType(mCurAnimType);

		//if current anim is not null and animation is playing completely, reset to active state
		if (GetComponent<Animation>()[animname] != null
			&& GetComponent<Animation>()[animname].normalizedTime > 1f)
		{
			switch(mCurAnimType)
			{
			case MonsterAnimType.DEFEAT:
				CycleGameManager.pInstance.ProcessGameOver(true);
				break;
			default:
				break;
			}
			
			//set state to default state
			PlayAnim(MonsterAnimType.IDLE, WrapMode.Loop);
		}
	}//end of UpdateAnimState()
	
	/// <summary>
	/// Get the monster's anim name based on game type
	/// </summary>
	private string GetAnimNameOfType(MonsterAnimType inAnimType)
	{
		string animname = string.Empty;
		// The switch reads mCurAnimType, which PlayAnim sets before calling here.
		switch(mCurAnimType)
		{
		case MonsterAnimType.IDLE:
			animname = _IdleAnimName;
			break;
		case MonsterAnimType.HIT:
			// Takes a random name from the left list when the left arm was blown off and that list
			// has entries, otherwise from the right list.
			if (mIsLeftArmBlown && _HitAnimLeft != null && _HitAnimLeft.Length > 0)
				animname = _HitAnimLeft[Random.Range(0, _HitAnimLeft.Length)];
			else if (_HitAnimRight != null && _HitAnimRight.Length > 0)
				animname = _HitAnimRight[Random.Range(0, _HitAnimRight.Length)];

			// Falls back to _DefaultHitAnim when no name was picked or the picked clip is not on
			// the Animation.
			if (animname == string.Empty || (GetComponent<Animation>() != null
				&& GetComponent<Animation>().GetClip(animname) == null))
				animname = _DefaultHitAnim;
			break;
		case MonsterAnimType.THROW:
			animname = _ThrowAnimName;
			break;
		case MonsterAnimType.DEFEAT:
			animname = _DefeatAnimName;
			break;
		}
		if (animname.Length > 0)
		{
			return animname;
		}
		else
		{
			// Reached for NONE or an empty configured name, which logs an error and returns an
			// empty name.
			UtDebug.LogError("anim name not found");
			return string.Empty;
		}
	}
	#endregion Monster Anim
	
	public bool IsCurActionEscape()
	{
		// Checks the position in the sequence, the fifth entry, not the action stored there.
		if (mCurrentActionIndex == 4)
			return true;
		return false;
	}
	
	public bool IsCurActionOtherThanFirstMath()
	{
		// True from the second action onward; SwitchState uses it to start content on entering
		// MATH.
		if (mCurrentActionIndex > 0)
			return true;
		return false;
	}
	
	public void HideAnsTextsOnAllArms(bool hide)
	{
		for (int i = 0; i < _Arms.Length; i++)
		{
			_Arms[i].MakeAnswerTextDisabled(hide);
		}
	}
	
	#endregion
	#region Functions in SplineControl
	
	// This function returns the length between 2 points.
	private float DistanceBwTwoSplinePos(Spline srcSpline, float srcPoint, Spline dstSpline, float dstPoint)
	{
		// On the same spline this is dst minus src and can be negative. On different splines dst
		// is taken to follow src: src at 95 on a spline of length 100 and dst at 4 gives 9.
		if (dstSpline == srcSpline)
			return dstPoint - srcPoint;
		
		return srcSpline.mLinearLength - srcPoint + dstPoint;
	}
	
	#endregion Functions in SplineControl
    #region Monster settings
    /// <summary>
    /// Applies the incoming settings to the member variables
    /// </summary>
    public void ApplyCurrentSettings(CycleMonsterSettings inSettings)
    {
        // A null settings object leaves every value as it was; vectors are rebuilt from their X, Y
        // and Z parts.
        if (inSettings != null)
        {
			_AttackAccuracy = inSettings.AttackAccuracy;
            _AttackInterval = inSettings.AttackInterval;
            _Offset = new Vector3(inSettings.PositionOffset.X, inSettings.PositionOffset.Y, inSettings.PositionOffset.Z);
            _NumShotsPerFire = inSettings.ShotsPerFire;
            _ShootingData._ProjectileStartOffset = new Vector3(inSettings.ProjectileStartOffset.X, inSettings.ProjectileStartOffset.Y, inSettings.ProjectileStartOffset.Z);
			_EscapeSpeed = inSettings.EscapeSpeed;
			_PlayerDistance_Math = inSettings.MathDistanceOffset;
			_PlayerDistance_RapidFire = inSettings.RapidFireDistanceOffset;
		}
	}
	#endregion
	#region OnDestroy
	private void OnDestroy()
	{
		// Reading Renderer.materials gives per-renderer material instances; each is destroyed here
		// along with the boss.
		Renderer[] renderers = gameObject.GetComponentsInChildren<Renderer>();
		foreach (Renderer rend in renderers)
		{
			foreach (Material mat in rend.materials)
			{
				Destroy(mat);
			}
		}
	}
	#endregion
}
