/*
 * Moves a projectile along the current track spline, rolls it about its own forward axis, and
 * removes it when its lifetime ends, when it runs off the last track, or when it hits an obstacle.
 * FixedUpdate advances distance by Speed. Update runs the timed roll tween and the lifetime
 * countdown, and does nothing while the game is paused. When pRefProjectile is set, the projectile
 * copies that leader's stored spline pose, so a chain moves as one. Every removal goes through
 * DestroySelf.
 */
using UnityEngine;

public class CycleProjectile : SplineControl
{	
	public GameObject _AttackEffect;
	public GameObject _CollideEffect;
	public AudioClip _CollideSound;
	public GameObject _PointText;
	
	protected float mRotation = 0.0f;
	protected float mDestroyTimer = 0.0f;
	protected Vector3 mPreviousPos;
	protected float mVelocity = 0.0f;
	
	public float _Speed = 40.0f;
	public float _AngularSpeed = 220.0f;
	public float _LifeTime = 2.0f;
	public int _Damage = 1;
	
	public float _TweenRotationDuration = 0.5f;
	private float mTweenTimer = 0.0f;
	private float mTweenRotation = 0.0f;
	private float mPrevTweenRotation = 0.0f;
	
	private float _ScoreShownDistance = 50.0f;
	
	// When in a chain
	private CycleProjectile mRefProjectile = null;
	/// <summary>
	/// Written only when this projectile samples the spline itself; followers read it through
	/// pPositionSpline.
	/// </summary>
	private Vector3 mPositionSpline;
	private Quaternion mRotationSpline;

	
	public Vector3 pPositionSpline
	{
		get { return mPositionSpline; }
	}
	
	public Quaternion pRotationSpline
	{
		get { return mRotationSpline; }
	}
	
	public CycleProjectile pRefProjectile
	{
		get { return mRefProjectile; }
		set { mRefProjectile = value; }
	}
	
	public float pRotation
	{
		set { mRotation = value; }
	}
	
	public override void Start ()
	{
		base.Start();
		
		Speed = _Speed;
		
		// Counts down in Update only while the game is unpaused, so pausing freezes the lifetime.
		mDestroyTimer = _LifeTime;
		
		if (_AttackEffect)
			Instantiate(_AttackEffect, transform.position, transform.rotation );
	}
	
	public override void Update ()
	{
		if (CycleGameManager.pInstance._Paused)
			return;
		
		// Rotation fix
		if (mTweenTimer > 0.0f)
		{
			mTweenTimer = mTweenTimer - Time.deltaTime;
			if (mTweenTimer < 0.0f)
				mTweenTimer = 0.0f;
			
			// Adds only the change since the last frame, so the roll added over the whole tween
			// sums to mTweenRotation; e.g. with 90 over 0.5 s and 0.25 s frames, starting from 0,
			// it adds 45 and then 45.
			float curTween = Mathf.Lerp(0, mTweenRotation, (_TweenRotationDuration - mTweenTimer) / _TweenRotationDuration);
			float delta = curTween - mPrevTweenRotation;
			mPrevTweenRotation = curTween;
			
			mRotation = mRotation + delta;
			// C# % keeps the sign, so the angle stays between -360 and 360.
			mRotation = mRotation % 360;
		}
		
		// Destroy timer
		mDestroyTimer = mDestroyTimer - Time.deltaTime;
		if (mDestroyTimer <= 0.0f)
		{
			DestroySelf(false);
		}
	}

	public void FixedUpdate()
	{
		// Folow spline
		if( mSpline != null )
		{
			if( Speed != 0 )
			{
				// Distance per physics step: Speed 40 with a 0.02 s step moves 0.8 units.
				MoveOnSpline( Time.fixedDeltaTime * Speed );
			}
			else
			{
				mEndReached = false;
			}
		}
	}
	
	public void SetRotationTween(float angle)
	{
		// A zero angle leaves any tween already in progress running.
		if (angle != 0.0f)
		{
			mTweenRotation = angle;
			mTweenTimer = _TweenRotationDuration;
		}
	}
	
	public override void SetPosOnSpline( float p )
	{
		// Past the end, the overshoot carries onto the spline of track index 1; e.g. length 100
		// and p 103 start at 3. With fewer than two tracks the projectile is destroyed instead.
		if ( p >= mSpline.mLinearLength )
		{
			
			// Only destroy if the next track is missing
			if (CycleGameManager.pInstance._TrackList.Count < 2)
			{
				DestroySelf(false);
				return;
			}
			
			p -= mSpline.mLinearLength;
			
			// Next track
			CycleTrack nextTrack = CycleGameManager.pInstance._TrackList[1].GetComponent< CycleTrack >();
			SetSpline(nextTrack.mSpline );
		}
		
		CurrentPos = p;
	
		Vector3 pos = new Vector3();
		Quaternion quat = new Quaternion();
		
		// Get position and rotation from the ref/original projectile
		if( mRefProjectile != null )
		{
			pos = mRefProjectile.pPositionSpline;
			quat = mRefProjectile.pRotationSpline;
		}
		else
		{
			// Get and store position and rotation on the spline
			CurrentPos = mSpline.GetPosQuatByDist( CurrentPos, ref pos, ref quat );
			
			//Store as ref
			mPositionSpline = pos;
			mRotationSpline = quat;
		}
		


		// Roll is skipped when stopped and within 0.01 of the spline end.
		if( Speed > 0 && CurrentPos+0.01 < mSpline.mLinearLength)
		{

			// Calculate angular velocity
			Vector3 resultPos = pos - mPreviousPos;
			// Uses last step's orientation, since the transform is only reset below; local x is
			// sideways drift.
			resultPos = transform.InverseTransformDirection(resultPos);
			
			// Only turn if we move
			if (Mathf.Abs(resultPos.x) > 0.0002f)
			{
				float velocity = _AngularSpeed * Time.fixedDeltaTime;
				
				if (resultPos.x < 0)
					velocity = -velocity;
				
				// Sideways drift speeds the spin toward that side by _AngularSpeed per second,
				// clamped to ±_AngularSpeed; at 220 and 0.02 s, 50 steps reach full speed.
				mVelocity += velocity;
				if (mVelocity > _AngularSpeed)
					mVelocity = _AngularSpeed;
				else if (mVelocity < -_AngularSpeed)
					mVelocity = -_AngularSpeed;
			}
			
			mRotation = mRotation + (mVelocity * Time.fixedDeltaTime);
			mRotation = mRotation % 360;
		}
		
		// Set position and rotation
		transform.rotation = quat;
		transform.position = pos;
		
		mPreviousPos = pos;
		
		// The roll is applied after the spline rotation, about the projectile's own forward axis.
		transform.RotateAround(transform.position, transform.forward, mRotation);	
							  
	}
	
	public void SetSpeed( float newSpeed )
	{
		Speed = newSpeed;
	}
	
	public virtual void DestroyMe()
	{
		DestroySelf( false );
	}
	
	public virtual void DestroySelf(bool hit)
	{
		PrProjectileManager.DestroyProjectile(gameObject);
											  
		if ( hit )
		{
			// The sound plays only on a hit, and only when both _CollideEffect and _CollideSound
			// are assigned.
			if (_CollideEffect && _CollideSound != null)
				SnChannel.Play(_CollideSound, "SFX_Pool", true);
		}
		
		Object.Destroy(gameObject);
	}
	
	public virtual void OnTriggerEnter(Collider c)
	{
		// Check for collicion with obstacle
		CycleObstacle obstacle = c.transform.root.gameObject.GetComponent< CycleObstacle >();
		if (obstacle != null)
		{
			// Shooting points, not hit
			if (obstacle._Points > 0)
			{
				// A result of zero or less counts as destroyed: points are added, score text may
				// show when near, and the collider's object is removed. Otherwise the projectile
				// leaves without the hit path and returns, so DestroySelf does not run twice.
				int result = obstacle.TakeHit(c.transform.parent);
				
				if( result <= 0 )
				{
					// Give points
					CycleGameManager.pInstance._HUDObject.SendMessage("AddScore", obstacle._Points);
					
					// Effect
					if (CycleGameManager.pInstance.GetDistanceFromPlayer(mSpline, CurrentPos) < _ScoreShownDistance && _PointText != null)
					{
						GameObject pointText = (GameObject)Instantiate(_PointText, c.transform.position, Quaternion.identity);
						pointText.GetComponent< TextMesh >().text = "+" + obstacle._Points;
					}
					
					// Destroy monsters
					Destroy( c.gameObject );
				}
				else
				{
					DestroySelf(false);
					return;
				}
			}	
			
			// Destroy projectile
			DestroySelf(true);
		}
		
	}

}
