/*
 * Drives a vehicle along a spline track and lets the player turn it around the track's forward
 * axis with arrow keys, A/D or device tilt, then applies that angle after each spline placement.
 * The controller also reads touches and buttons to fire a main gun and a limited blast weapon, and
 * handles hits from obstacles and pickups. It loads saved progress (weapon mode, boss defeats per
 * theme, selected weapon) from PairData, and later writes it back through the weapon and boss
 * methods. Until the PairDataLoaded callback runs, mPairData is null, so the methods that write to
 * it directly need that load to have finished. Several small serializable classes below hold the
 * tuning data for difficulty, content, lessons, rewards and tutorial stages.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// The rotation angle mRotation is kept apart from the spline's own orientation and reapplied after
/// the base class places the object on the spline each frame.
/// </summary>
public class CycleController : SplineControl
{
    public GameObject _Cycle;
    public GameObject _AvatarHi;
    public GameObject _AvatarLo;
    public Transform _Camera;
    public Vector3 _CameraOffset;
    /// <summary>
    /// Degrees per second of turn at full input, scaled by Time.deltaTime and the input fraction in
    /// MoveLeft and MoveRight.
    /// </summary>
    public float _RotationSpeed;
    public float _BossBattleRestrictionAngle = 70.0f;
    public float _ResetRotationSpeed = 10.0f;
    public CycleAnims _Anims;
    public string _AvatarIdle;
    public CycleShooting _ShootingData;
    public CycleShooting _BlastShootingData;
    public CycleShooting[] _WeaponsData;
    public CycleWeaponModeUnlockData[] _WeaponModeUnlockData;
    public string _CycleBonePathForGun;
    /// <summary>
    /// Percent used in OnTriggerEnter to set how far the two probe rays sit from the collider's
    /// centre line; a higher value moves them inward.
    /// </summary>
    public float _PercentPartialDamage;

    public ParticleSystem[] _EngineParticles;
    public GameObject _TakeHitParticle;
    public AudioClip _FullDamageObstacleSound;
    public AudioClip _PartialDamageObstacleSound;
    public AudioClip _FullDamageBarrierSound;
    public AudioClip _PartialDamageBarrierSound;
    public AudioClip _HealthSound;

    [System.NonSerialized] public bool _AllowInput = true;
    [System.NonSerialized] public bool _AllowFiring = true;
    [System.NonSerialized] public bool _BossFightMode = false;
    /// <summary>
    /// Blast charges left; Update decrements it on each blast shot and reports the new value to the
    /// HUD.
    /// </summary>
    [System.NonSerialized] public int _NumBlasts = 0;
    /// <summary>
    /// Base key for the total boss count; per-theme counts use this key with the theme's inventory
    /// ID appended.
    /// </summary>
    public string _NumBossDefeatsPairKey;
    public string _WeaponNumShotsPairKey;
    public string _WeaponFireRatePairKey;
    public string _ActiveWeaponIDPairKey;
    public string _WeaponShotIDPairKey;

    public UiCycleInventoryMenu _CycleInvMenu;


    private string mCurrentAnim;
    private float mRotationBase = 0;
    private float mRotation = 0;

    /// <summary>
    /// Active weapons keyed by their weapon type as an int; Update fires key 0 as the main gun and
    /// key 1 as the blast, so UpdateWeapons must have filled both before firing.
    /// </summary>
    private Dictionary<int,CycleShooting> mActiveWeaponsList = new Dictionary<int,CycleShooting>();
    /// <summary>
    /// Gun model spawned by EquipWeapon under the cycle bone; it is destroyed before any
    /// replacement is made.
    /// </summary>
    private GameObject mActiveWeaponInst = null;

    private PairData mPairData;
    private List<BossDefeateCount> mBossDefeateCounts = new List<BossDefeateCount>();
    private int mNumBossDefeats = 0;
    private int mWeaponNumShots = 1;
    private float mWeaponFireRate;
    /// <summary>
    /// Index into _WeaponModeUnlockData for the current weapon mode; SetWeaponMode only ever raises
    /// it.
    /// </summary>
    private int mWeaponShotID = 0;
    /// <summary>
    /// Copy of mWeaponShotID that lags behind after a boss-defeat unlock, so
    /// IsFireShotsAlreadyUnlocked can report that a new mode appeared.
    /// </summary>
    private int mLastWeaponShotID = 0;
    /// <summary>
    /// Selected weapon ID from the inventory, -1 when none is selected.
    /// </summary>
    private int mActiveWeaponID = -1;
    /// <summary>
    /// Flag component on this object, set ready once PairDataLoaded has run.
    /// </summary>
    private ObStatus mReadyStatus;

    public float pRotationBase
    {
        get
        {
            return mRotationBase;
        }
    }

    public float pRotation
    {
        get
        {
            return mRotation;
        }
    }

    public int pWeaponNumShots
    {
        get
        {
            return mWeaponNumShots;
        }
    }

    public int pActiveWeaponID
    {
        get
        {
            return mActiveWeaponID;
        }
    }

    /// <summary>
    /// Loads saved progress only when it hasn't been loaded yet; ReStart always reloads.
    /// </summary>
    public override void Start()
    {
        base.Start();
        mReadyStatus = gameObject.GetComponent<ObStatus>();
        if(mPairData == null)
        {
            // The load is asynchronous through a callback, so fields read from PairData keep their
            // defaults until PairDataLoaded runs.
            PairDataPlayerPrefs.Load(PairDataLoaded, null);
        }
    }

    /// <summary>
    /// Loads the saved data again without the null check in Start, so the values are read afresh
    /// from storage.
    /// </summary>
    public void ReStart()
    {
        mReadyStatus = gameObject.GetComponent<ObStatus>();
        PairDataPlayerPrefs.Load(PairDataLoaded, null);
    }

    /// <summary>
    /// Puts the cycle back in its starting pose with the high-detail avatar, then rebuilds the
    /// weapon set.
    /// </summary>
    public void Setup()
    {
        // Replaces the shared avatar with _AvatarHi and destroys the old avatar object, unless it is
        // the _AvatarLo object, which stays for AttachAvatar.
        if(_AvatarHi != null && _AvatarHi != AvAvatar.pObject)
        {
            if(AvAvatar.pObject != null)
            {
                AvAvatar.pObject.transform.parent = null;
                if(AvAvatar.pObject != _AvatarLo)
                    Destroy(AvAvatar.pObject);
            }
            AvAvatar.pObject = _AvatarHi;
        }

        // AttachAvatar swaps in _AvatarLo when it is set, so the high-detail avatar picked above
        // is parented to the cycle only when there is no low-detail one.
        if(AvAvatar.pObject != null)
        {
            AttachAvatar();
        }
        
        // Clears the turn angle and the cycle's local z offset so the next SetPosOnSpline places
        // it upright on the track.
        mRotation = 0;
        Vector3 pos = _Cycle.transform.localPosition;
        pos.z = 0;
        _Cycle.transform.localPosition = pos;
        transform.rotation = Quaternion.identity;
        _Cycle.transform.localRotation = Quaternion.identity;
        AvAvatar.pObject.transform.rotation = Quaternion.identity;

        // AttachAvatar above starts these particles; stopping them here leaves them off once Setup
        // is done.
        foreach(ParticleSystem es in _EngineParticles)
        {
            es.Stop();
        }

        PrProjectileManager.DestroyAll();
        // Saves the current selection again, which writes it to storage if PairData is loaded,
        // before UpdateWeapons reads pActiveWeaponID.
        SelectWeapon(mActiveWeaponID);
        UpdateWeapons();
    }

    /// <summary>
    /// Moves a high-detail avatar to the "BlasterMarker" child of the first track and returns true,
    /// or returns false when there is no such marker.
    /// </summary>
    public bool  UpdateAvatarToMarkerIfExists()
    {
        if(_AvatarHi != null && AvAvatar.pObject != _AvatarHi)
        {
            Destroy(AvAvatar.pObject);
            // Instantiate makes a new copy, so pObject no longer equals _AvatarHi and every later
            // call destroys this copy and makes another.
            AvAvatar.pObject =   GameObject.Instantiate(_AvatarHi) as GameObject;
        }
        
        Transform tr = CycleGameManager.pInstance._TrackList[0].transform.Find("BlasterMarker");
        if(tr != null)
        {

            // Unparents the avatar first so that the cycle's scale is copied as a plain world
            // scale and not applied on top of a parent's.
            AvAvatar.pObject.transform.parent = null;
            AvAvatar.pObject.transform.localScale = _Cycle.transform.localScale;
            AvAvatar.SetPosition(tr);
            AvAvatar.PlayAnim(AvAvatar.pObject, _AvatarIdle, WrapMode.Loop);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Parents the current avatar to the cycle with zero rotation and unit scale, starts the idle
    /// and drive loops and turns on the engine particles.
    /// </summary>
    public void AttachAvatar()
    {
        // The low-detail avatar replaces any other one, and the one being replaced is destroyed
        // unless it is the _AvatarHi object, which stays for Setup and the marker.
        if(_AvatarLo != null && AvAvatar.pObject != _AvatarLo)
        {
            if(AvAvatar.pObject != _AvatarHi)
                Destroy(AvAvatar.pObject);
            AvAvatar.pObject =  _AvatarLo;;
        }

        // Position and rotation are matched before parenting; the local euler angles and scale are
        // then reset after parenting.
        AvAvatar.pObject.transform.position = _Cycle.transform.position;
        AvAvatar.pObject.transform.rotation =  _Cycle.transform.rotation;
        AvAvatar.pObject.transform.parent = _Cycle.transform;
        AvAvatar.pObject.transform.eulerAngles = Vector3.zero;
        AvAvatar.pObject.transform.localScale = Vector3.one;
        AvAvatar.PlayAnim(AvAvatar.pObject, _Anims._Idle, WrapMode.Loop);
        AvAvatar.PlayAnim(_Cycle, _Anims._Drive, WrapMode.Loop);

        foreach(ParticleSystem es in _EngineParticles)
        {
            es.Play();
        }

    }

    /// <summary>
    /// Switches out of boss mode, turns input back on and records Drive as the current animation so
    /// that Update's animation checks start from the drive loop.
    /// </summary>
    public void StartGame()
    {
        _BossFightMode = false;
        _AllowInput = true;
        mCurrentAnim = _Anims._Drive;
        AvAvatar.PlayAnim(_Cycle, _Anims._Drive, WrapMode.Loop);
        
    }

    /// <summary>
    /// Runs only while the game isn't paused; the base class Update, which moves the cycle along
    /// the spline, is skipped too when paused.
    /// </summary>
    public override void Update()
    {
        if(!CycleGameManager.pInstance._Paused)
        {
            // The hit animation plays with ClampForever, so its normalized time keeps rising past
            // 1; that is what marks the end of the hit and the return to driving.
            if(mCurrentAnim == _Anims._TakeHit && _Cycle.GetComponent<Animation>()[_Anims._TakeHit].normalizedTime > 1)
            {
                mCurrentAnim = _Anims._Drive;
                AvAvatar.PlayAnim(_Cycle, _Anims._Drive, WrapMode.Loop);
            }

            // Saved so the code below can tell whether any input turned the cycle this frame.
            float oldRot = mRotation;

            if(_AllowInput)
            {
                if(Input.GetKey(KeyCode.LeftArrow) ||
                   Input.GetKey(KeyCode.A))
                {
                    MoveLeft(1);
                }
                else if(Input.GetKey(KeyCode.RightArrow) ||
                        Input.GetKey(KeyCode.D))
                {
                    MoveRight(1);
                }
                else
                {
                    UpdateGravity();	
                }

                // Tilt runs after the keys and can add to a key turn in the same frame; below a
                // 0.05 tilt it has no effect, and the turn fraction is x²·16 capped at 1, e.g. x =
                // 0.1 gives 0.16 and x = 0.25 or more gives a full turn.
                if(Input.acceleration.x > 0.05)
                {
                    MoveRight(Mathf.Min(1,(Input.acceleration.x * Input.acceleration.x) * 16));
                }
                else if(Input.acceleration.x < -0.05)
                {
                    MoveLeft(Mathf.Min(1,(Input.acceleration.x * Input.acceleration.x) * 16));
                }
            }

            // When the angle didn't change and a left or right animation is playing, the drive
            // loop comes back; a hit animation is left to finish.
            if(mRotation == oldRot && mCurrentAnim != _Anims._Drive && mCurrentAnim != _Anims._TakeHit)
            {
                mCurrentAnim = _Anims._Drive;
                AvAvatar.PlayAnim(_Cycle, _Anims._Drive, WrapMode.Loop);
            }

            // Every active weapon is updated with the current spline position and angle, even
            // while firing is disabled.
            foreach (KeyValuePair<int, CycleShooting> keyValue in mActiveWeaponsList) 
            {
                CycleShooting weapon = keyValue.Value;
                weapon.Update(this.gameObject, this.mSpline, CurrentPos,mRotation);
            }

            if(_AllowInput && _AllowFiring)
            {
                bool fireTouch = false;
                bool blastTouch = false;
                foreach (Touch touch in Input.touches) 
                {
                    // Only touches that are still held count. The right quarter of the screen
                    // fires, except its top tenth, since y is measured from the bottom; the left
                    // quarter triggers a blast.
                    if(touch.phase != TouchPhase.Canceled && touch.phase != TouchPhase.Ended)				
                    {
                        if(touch.position.x > (Screen.width * 0.75))
                        {
                            if((Screen.height - touch.position.y) > (Screen.height* 0.1))
                                fireTouch = true;	
                        }
                        else if(touch.position.x < (Screen.width * 0.25))
                        {
                            blastTouch = true;
                        }
                    }
                }
            

                // The HUD gets both flags every frame, including false, so its buttons can show
                // when they are released.
                CycleGameManager.pInstance._HUDObject.SendMessage("Fire",fireTouch);
                CycleGameManager.pInstance._HUDObject.SendMessage("Blast",blastTouch);

                if(Input.GetButton("Jump") || fireTouch)
                {
                    // A new volley starts only when the main gun reports that it is not already
                    // firing, so holding the input does not restart it each frame.
                    if(!mActiveWeaponsList[0].IsFired())
                    {
                        mActiveWeaponsList[0].Fire(mWeaponNumShots, mWeaponFireRate, this.gameObject, mSpline, CurrentPos,mRotation);
                    }
                }

                if(Input.GetButton("Fire") || Input.GetKey(KeyCode.UpArrow) || blastTouch)
                {
                    // A blast needs a charge left and the blast weapon not already firing; it
                    // fires one shot with -1 passed in place of the fire rate.
                    if(_NumBlasts > 0 && !mActiveWeaponsList[1].IsFired())
                    {
                        _NumBlasts--;
                        CycleGameManager.pInstance._HUDObject.SendMessage("SetBlasts", _NumBlasts);
                        CycleGameManager.pInstance._HUDObject.SendMessage("ToggleBlastBtn", true,SendMessageOptions.DontRequireReceiver);
                        mActiveWeaponsList[1].Fire(1, -1 , this.gameObject, mSpline, CurrentPos,mRotation);
                    }
                }
            }
        
            base.Update();
        }
    }

    /// <summary>
    /// When the position passes the end of the current spline, the overflow is carried onto the
    /// next track, e.g. a length of 100 and p = 103 puts the cycle at 3 after NextTrack.
    /// </summary>
    public override void SetPosOnSpline(float p)
    {
        if(p >= mSpline.mLinearLength)
        {
            p -= mSpline.mLinearLength;
            CycleGameManager.pInstance.NextTrack(false);

            // Dark Red Hack
            if (CycleGameManager.pInstance._IsTransitionTrackLoaded)
            {
                CycleGameManager.pInstance._IsTransitionTrackLoaded = false;
                CycleGameManager.pInstance.OnThemeTransitionDone();
            }
        }
        base.SetPosOnSpline(p);

        // RotateAround works in degrees, so the turn angle is applied about the cycle's own
        // forward axis after the base class has placed and oriented it on the spline.
        transform.RotateAround(transform.position, transform.forward, mRotation);    
    }

    void MoveLeft(float percentage)
    {
        mRotation -= _RotationSpeed * Time.deltaTime * percentage;

        // C# % keeps the sign of the left operand, so the angle stays within -360 to 360: 365
        // becomes 5, and -370 becomes -10.
        mRotation = mRotation % 360f;
        // A hit animation is not cut short by steering; it plays through until Update swaps it
        // back.
        if(mCurrentAnim != _Anims._DriveLeft && mCurrentAnim != _Anims._TakeHit)
        {
            mCurrentAnim = _Anims._DriveLeft;
            AvAvatar.PlayAnim(_Cycle, _Anims._DriveLeft, WrapMode.Loop);
        }
    }

    void MoveRight(float percentage)
    {
        mRotation += _RotationSpeed * Time.deltaTime * percentage;

        mRotation = mRotation % 360f;
        if(mCurrentAnim != _Anims._DriveRight && mCurrentAnim != _Anims._TakeHit)
        {
            mCurrentAnim = _Anims._DriveRight;
            AvAvatar.PlayAnim(_Cycle, _Anims._DriveRight, WrapMode.Loop);
        }
    }

    void UpdateGravity()
    {
    }

    /// <summary>
    /// On entering boss mode the current angle is stored as pRotationBase; leaving only clears the
    /// flag and keeps that base.
    /// </summary>
    public void SwithStateBossFight(bool enable)
    {
        if(enable)
        {
            mRotationBase = mRotation;
            _BossFightMode = true;
        }
        else
        {
            _BossFightMode = false;
        }
    }
    
    public void OnTriggerEnter(Collider c)
    {
        // Looks up the obstacle component on the root of what was hit, so colliders on child
        // objects of an obstacle still count.
        CycleBaseObstacle obst = c.transform.root.gameObject.GetComponent<CycleBaseObstacle>();
        if(obst != null)
        {
            if(obst._Type == CycleObstacleType.OBSTACLE)
            {
                if(GameSettings.pInstance.pUserAchievement)
                {
                    // Any obstacle hit writes 0 to the per-user "DodgeEnemies" value.
                    PairDataPlayerPrefs.SetInt(UserInfo.pInstance.UserID + "DodgeEnemies",0);
                }

                CycleObstacle obstacle = (CycleObstacle)obst;

                BoxCollider  cl = GetComponent<Collider>() as BoxCollider;
                GameObject.Instantiate(_TakeHitParticle,_Cycle.transform.position + (_Cycle.transform.forward * cl.size.z * 0.5f), Quaternion.identity);
                mCurrentAnim = _Anims._TakeHit;
                AvAvatar.PlayAnim(_Cycle, _Anims._TakeHit, WrapMode.ClampForever);

                // Builds two probe points at the back of this box collider, at its centre height,
                // offset left and right from the centre line.
                Vector3 topCenter = (transform.position + transform.up * cl.center.y + transform.forward * cl.size.z * -0.5f);
                // Offset is width × (50 − percent)/100, e.g. a width of 2 with
                // _PercentPartialDamage 20 puts each probe 0.6 from the centre; at 50 both probes
                // sit on the centre line.
                float percentage = cl.size.x * ((50 - _PercentPartialDamage) / 100);
                Vector3 leftTestPos = topCenter - transform.right * percentage;
                Vector3 rightTestPos = topCenter + transform.right * percentage;

                bool full = false;
                RaycastHit hitInfo;
                Ray ray  = new Ray(leftTestPos, transform.forward);
                // Both rays are cast forward against the obstacle's collider alone; if either one
                // hits, the obstacle overlaps the cycle across enough of its width to count as a
                // full hit, otherwise it is a partial, side hit.
                full |= c.Raycast(ray, out hitInfo, float.PositiveInfinity);
                ray.origin = rightTestPos;
                full |= c.Raycast(ray, out hitInfo, float.PositiveInfinity);
            

                if(full)
                {
                    CycleGameManager.pInstance._HUDObject.SendMessage("UpdateHealth", -obstacle._FullDamage);
                    // Obstacles with hit points left get the obstacle sound; those with none get
                    // the barrier sound.
                    if(obstacle._HitPoints > 0)
                    {
                        if(_FullDamageObstacleSound != null)
                            SnChannel.Play(_FullDamageObstacleSound, true);
                    }
                    else
                    {
                        if(_FullDamageBarrierSound != null)
                            SnChannel.Play(_FullDamageBarrierSound, true);
                    }
                }
                else
                {
                    CycleGameManager.pInstance._HUDObject.SendMessage("UpdateHealth", -obstacle._PartialDamage);
                    if(obstacle._HitPoints > 0)
                    {
                        if(_PartialDamageObstacleSound != null)
                            SnChannel.Play(_PartialDamageObstacleSound, true);
                    }
                    else
                    {
                        if(_PartialDamageBarrierSound != null)
                            SnChannel.Play(_PartialDamageBarrierSound, true);
                    }
                }

                // Only obstacles worth points are destroyed on contact; the others stay after
                // dealing damage.
                if(obstacle._Points > 0)
                {
                    Destroy(c.gameObject);
                }
            }
            else if(obst._Type == CycleObstacleType.POWERUP)
            {
                CyclePowerUp pUp = (CyclePowerUp) obst;
                CycleGameManager.pInstance._HUDObject.SendMessage("UpdateHealth", pUp._Health);
                if(_HealthSound != null)
                    SnChannel.Play(_HealthSound, 1, false);
                Destroy(c.gameObject);
            }
        }
    }


    /// <summary>
    /// Destroys any gun model that is already mounted, then mounts a copy of inWeaponObj at the
    /// child found by inJointName. If the joint is missing or inWeaponObj is null, no gun is
    /// mounted.
    /// </summary>
    public void EquipWeapon(GameObject inCycleObj, string inJointName, GameObject inWeaponObj)
	{
		if(mActiveWeaponInst != null)
		{
			GameObject.Destroy(mActiveWeaponInst); 
			mActiveWeaponInst = null;
		}

		if(inWeaponObj != null) 
		{
			Transform jointTrans = inCycleObj.transform.Find(inJointName);
			if(jointTrans != null)
			{
				mActiveWeaponInst = GameObject.Instantiate(inWeaponObj, jointTrans.transform.position,jointTrans.transform.rotation) as GameObject;
				mActiveWeaponInst.transform.parent = jointTrans.transform;
				mActiveWeaponInst.transform.localPosition= Vector3.zero;
				mActiveWeaponInst.transform.localRotation =Quaternion.identity;
			}
		}
		
	}

    /// <summary>
    /// Reads the saved weapon mode, boss counts and selected weapon, then marks the object ready
    /// even when pData is null, in which case the defaults stay.
    /// </summary>
    public void PairDataLoaded(PairData pData, object inUserData)
    {
        mPairData = pData;
        if(pData != null)
        {
            mWeaponShotID = mPairData.GetIntValue(_WeaponShotIDPairKey,0);
            // Starting the lagging copy equal to the loaded mode means a newly loaded game does
            // not report a fresh unlock.
            mLastWeaponShotID = mWeaponShotID;
            // The stored mode ID is used directly as an array index, so it must lie within
            // _WeaponModeUnlockData.
            mWeaponNumShots = _WeaponModeUnlockData[mWeaponShotID]._NumProjectiles;
            mWeaponFireRate = _WeaponModeUnlockData[mWeaponShotID]._ProjectileSpeed;
            mNumBossDefeats = mPairData.GetIntValue(_NumBossDefeatsPairKey, 0);
            // Makes sure there is one count entry for each track piece's theme, then loads that
            // theme's count from the base key with the theme ID appended; a missing key gives 0.
            for (int i = 0; i < CycleGameManager.pInstance._TrackPieceData.Length; i++) 
            {
                BossDefeateCount count = GetBossDefeateCounts(CycleGameManager.pInstance._TrackPieceData[i]._InventoryID);
                if(count == null)
                {
                    count = new BossDefeateCount();
                    count.mThemeID = CycleGameManager.pInstance._TrackPieceData[i]._InventoryID;
                    mBossDefeateCounts.Add(count);
                }

                count.mCount = mPairData.GetIntValue(_NumBossDefeatsPairKey + CycleGameManager.pInstance._TrackPieceData[i]._InventoryID, 0);
           
            }
            mActiveWeaponID = mPairData.GetIntValue(_ActiveWeaponIDPairKey,-1);
        }
        mReadyStatus.pIsReady = true;
    }

    /// <summary>
    /// Overwrites, not increments, the count of each entry whose theme matches; no entry is created
    /// when there isn't one.
    /// </summary>
    void AddBossDefeateCounts( int themeID, int count)
    {
        for (int i = 0; i < mBossDefeateCounts.Count; i++) 
        {   
            if(mBossDefeateCounts[i].mThemeID == themeID)
            {
                mBossDefeateCounts[i].mCount = count;
            }
        }
    }

    /// <summary>
    /// Linear search by theme ID; returns the first match or null.
    /// </summary>
    BossDefeateCount GetBossDefeateCounts(int themeID)
    {
        for (int i = 0; i < mBossDefeateCounts.Count; i++) 
        {   
            if(mBossDefeateCounts[i].mThemeID == themeID)
            {
               return  mBossDefeateCounts[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Counts the themes whose boss has been beaten at least once.
    /// </summary>
    public int GetNoOFUniqueBossesDefeated()
    {
        int ret = 0;
        for (int i = 0; i < mBossDefeateCounts.Count; i++) 
        {   
            if(mBossDefeateCounts[i].mCount >= 1)
            {
                ret++;
            }
        }
        return ret;
    }

    /// <summary>
    /// Adds the weapon to the offline inventory and selects it only when it isn't already owned; an
    /// owned weapon is left unselected.
    /// </summary>
    public void UnlockWeapon(int inWeaponId ,bool updateServer) 
	{
		if(IsWeaponUnlocked(inWeaponId) == false)
		{
			//Unlock
			if(CommonInventoryDataOffline.pInstance.FindItem(inWeaponId) == null)
			{
				CommonInventoryDataOffline.pInstance.AddItem(inWeaponId, updateServer);
			}
			SelectWeapon(inWeaponId);
		}
	}
	
	/// <summary>
	/// Stores the choice and saves it when PairData is loaded; UpdateWeapons must run afterwards
	/// for the choice to take effect in play.
	/// </summary>
	public void SelectWeapon(int inWeaponId) 
	{
		mActiveWeaponID= inWeaponId;
		SaveLastSelectedItemData();
	}
	
	/// <summary>
	/// Only removes the weapon from the inventory; the selected weapon ID stays as it is.
	/// </summary>
	public void LockWeapon(int inWeaponId,bool updateServer) 
	{
		if(CommonInventoryDataOffline.pInstance.FindItem(inWeaponId) != null)
		{
			CommonInventoryDataOffline.pInstance.RemoveItem(inWeaponId,updateServer);
		}
	}
	
	private bool IsWeaponUnlocked(int inWeaponId) 
	{
		if(CommonInventoryDataOffline.pInstance.FindItem(inWeaponId) != null)
		{
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Before PairData has loaded, the selection is only kept in memory.
	/// </summary>
	private void SaveLastSelectedItemData() 
	{
		if(mPairData != null)
		{
            mPairData.SetValue(_ActiveWeaponIDPairKey,mActiveWeaponID.ToString());
            PairDataPlayerPrefs.Save();
		}
	}

    /// <summary>
    /// Rebuilds the active weapons from scratch: entries flagged as selected come first, then the
    /// entry matching the chosen weapon ID replaces whatever holds its weapon type.
    /// </summary>
    public void UpdateWeapons()
    {
        mActiveWeaponsList.Clear();
        if(mActiveWeaponInst != null)
        {
		    GameObject.Destroy(mActiveWeaponInst); 
		    mActiveWeaponInst = null;
		}

        for (int i = 0; i < _WeaponsData.Length; i++) 
        {
            CycleShooting ishooting = _WeaponsData[i];
            if(ishooting._IsSelected == true)
            {
                // When several entries of one type are flagged, the last one in the array wins.
                mActiveWeaponsList[(int)ishooting._WeaponType] = ishooting;
            }
        }
       
        int activeID = pActiveWeaponID;
        if(activeID != -1)
        {
            for (int i = 0; i < _WeaponsData.Length; i++) 
            {
                if(_WeaponsData[i]._WeaponId == activeID)
                {
                    mActiveWeaponsList[(int)_WeaponsData[i]._WeaponType] = _WeaponsData[i];
                }
            }
        }
        if(pActiveWeaponID != -1)
        {
            // The gun model is mounted only when a weapon ID is chosen and the main slot has a
            // prefab; otherwise mActiveWeaponInst stays null.
            if(mActiveWeaponsList[0]._GunPrefab != null)
                EquipWeapon(gameObject,_CycleBonePathForGun,mActiveWeaponsList[0]._GunPrefab);
        }
        
        // The main slot is initialised with the mounted model, which can be null; key 0 must exist
        // here or the dictionary indexer throws.
        mActiveWeaponsList[0].InitializeWeapon(gameObject, mActiveWeaponInst);
    }
    
    /// <summary>
    /// Counts a boss win for the theme invID, processes achievements, and then unlocks and saves
    /// progress through UnlockAllEligibleWeaponModes.
    /// </summary>
    public void OnBossDefeated(int invID)
    {
        UserAchieveMents userAchieveMents = GameSettings.pInstance.pUserAchievement;
        if(userAchieveMents)
        {
            // Each lesson packet from 0 to 7 has its own achievement; other packet values award
            // none of these.
            if(CmLessonData.pPacket == 0)
            {
                userAchieveMents.ProcessAchieveMents(AchieveMentType.BeatAddition);        
            }
            else if(CmLessonData.pPacket == 1)
            {
                userAchieveMents.ProcessAchieveMents(AchieveMentType.BeatSubtraction);        
            }
            else if(CmLessonData.pPacket == 2)
            {
                userAchieveMents.ProcessAchieveMents(AchieveMentType.BeatAdditionSubtraction);        
            }
            else if(CmLessonData.pPacket == 3)
            {
                userAchieveMents.ProcessAchieveMents(AchieveMentType.BeatMultiplication);        
            }
            else if(CmLessonData.pPacket == 4)
            {
                userAchieveMents.ProcessAchieveMents(AchieveMentType.BeatDivision);        
            }
            else if(CmLessonData.pPacket == 5)
            {
                userAchieveMents.ProcessAchieveMents(AchieveMentType.BeatMultiplicationDivision);        
            }
            else if(CmLessonData.pPacket == 6)
            {
                userAchieveMents.ProcessAchieveMents(AchieveMentType.BeatFractions);        
            }
            else if(CmLessonData.pPacket == 7)
            {
                userAchieveMents.ProcessAchieveMents(AchieveMentType.BeatStandardForm);        
            }
            if(CycleGameManager.pInstance.pCycleHUD.GetHealth() == 100 && CycleGameManager.pInstance.GetPlayerLives == 3)
            {
                //Complete First Game with full health and lives
                userAchieveMents.ProcessAchieveMents(AchieveMentType.FullHealth);        
            }
            userAchieveMents.ProcessAchieveMents(AchieveMentType.BossDefeated);        
        }
        // The total and per-theme counts go up even when there is no achievement object.
        mNumBossDefeats ++;

        BossDefeateCount count = GetBossDefeateCounts(invID);
        if(count == null)
        {
            count = new BossDefeateCount();
            count.mThemeID = invID;
            mBossDefeateCounts.Add(count);
        }
        
        count.mCount ++;
        UnlockAllEligibleWeaponModes();
    }

    /// <summary>
    /// Looks from the highest mode down for the first one whose total and distinct-boss thresholds
    /// are both met, applies it, then saves all boss counts.
    /// </summary>
    public void UnlockAllEligibleWeaponModes()
    {
        for (int i = _WeaponModeUnlockData.Length-1; i >= 0 ; i--) 
        {
            if(mNumBossDefeats >= _WeaponModeUnlockData[i]._NumBossToDefeat && 
               GetNoOFUniqueBossesDefeated() >= _WeaponModeUnlockData[i]._NumDiffrentBossToDefeat)
            {
                // SetWeaponMode ignores modes at or below the current one, and mLastWeaponShotID
                // is left behind so the new mode can be shown as newly unlocked.
                SetWeaponMode(i,true);
                break;
            }
        }

        // Writes to mPairData without a null check, so this needs PairDataLoaded to have already
        // run with data.
        mPairData.SetValue(_NumBossDefeatsPairKey, mNumBossDefeats.ToString());
        for (int i = 0; i < mBossDefeateCounts.Count; i++) 
        {
            mPairData.SetValue(_NumBossDefeatsPairKey + mBossDefeateCounts[i].mThemeID, mBossDefeateCounts[i].mCount.ToString());
        }
        PairDataPlayerPrefs.Save();
    }

    /// <summary>
    /// Unlocks a mode and at once marks it as seen, so IsFireShotsAlreadyUnlocked keeps returning
    /// true.
    /// </summary>
    public void UnlockWeaponMode(int index)
    {
        SetWeaponMode(index,true);
        mLastWeaponShotID = mWeaponShotID;
    }

    /// <summary>
    /// Raises the weapon mode to index, clamped to the last entry, and adopts its shot count and
    /// speed; a lower or equal index does nothing.
    /// </summary>
    public void SetWeaponMode(int index, bool save)
    {
        if(mWeaponShotID < index)
        {
            if(_WeaponModeUnlockData != null && _WeaponModeUnlockData.Length > 0 && index >= 0)
            {
                int max = _WeaponModeUnlockData.Length;
                
                // Clamps an index past the end, e.g. index 5 with three entries becomes 2.
                if(index >= max)
                    index = max - 1;

                int numProjectile = _WeaponModeUnlockData[index]._NumProjectiles;
                float projSpeed = _WeaponModeUnlockData[index]._ProjectileSpeed;
                // When the new entry has the same shot count and speed as the current mode, the
                // mode ID is not changed either.
                if(numProjectile != mWeaponNumShots || mWeaponFireRate != projSpeed)
                {
                    
                    mWeaponNumShots = numProjectile;
                    mWeaponFireRate = projSpeed;
                    mWeaponShotID = index;
                    mPairData.SetValue(_WeaponShotIDPairKey, mWeaponShotID.ToString());
                    if(save)
                        PairDataPlayerPrefs.Save();
                }
            }
        }
        
    }

    /// <summary>
    /// A mode counts as unlocked when its index is at or below the current mode index.
    /// </summary>
    public bool IsWeaponModeUnlocked(int index)
    {
        if(mWeaponShotID >= index)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Returns the localized message of the first weapon with this ID, or an empty string when none
    /// matches.
    /// </summary>
    public string GetWeaponGrayedOutClickMsg(int inWeaponId)
    {
        for (int i = 0; i < _WeaponsData.Length; i++) 
        {
            if(_WeaponsData[i]._WeaponId == inWeaponId)
            {
                return _WeaponsData[i]._InvItemGrayedOutClickMsg.GetLocalizedString();
            }
        }
        return string.Empty;
    }

    public string GetBuyFromStoreMsg(int inWeaponId)
    {
        for (int i = 0; i < _WeaponsData.Length; i++) 
        {
            if(_WeaponsData[i]._WeaponId == inWeaponId)
            {
                return _WeaponsData[i]._BuyInvItemFromStoreMsg.GetLocalizedString();
            }
        }
        return string.Empty;
    }

    /// <summary>
    /// Adds every listed weapon the inventory lacks and asks for each addition to be sent to the
    /// server; the selection is not changed.
    /// </summary>
    public void UnlockAllWeapons()
    {
        for (int i = 0; i < _WeaponsData.Length; i++) 
        {
            //Unlock
            if(CommonInventoryDataOffline.pInstance.FindItem(_WeaponsData[i]._WeaponId) == null)
            {
                CommonInventoryDataOffline.pInstance.AddItem(_WeaponsData[i]._WeaponId, true);
            }
        }
    }

    /// <summary>
    /// Returns null when the current mode index is 0, so the first mode's data is never returned
    /// here.
    /// </summary>
    public CycleWeaponModeUnlockData GetCurWeaponModeData()
    {
        int index = GetCurrWeaponModeIndex();
        if(index > 0)
        {
            return _WeaponModeUnlockData[index];
        }
        return null;
    }

    /// <summary>
    /// Same rule as above: index 0 or below gives null.
    /// </summary>
    public CycleWeaponModeUnlockData GetWeaponModeData(int index)
    {
        if(index > 0)
        {
            return _WeaponModeUnlockData[index];
        }
        return null;
    }
    
    public int GetCurrWeaponModeIndex()
    {
        return mWeaponShotID;
    }

    /// <summary>
    /// False right after a boss-defeat unlock, until UpdateShotsAlreadyUnlocked or UnlockWeaponMode
    /// brings the copy level again.
    /// </summary>
    public bool IsFireShotsAlreadyUnlocked()
    {
        return (mLastWeaponShotID== mWeaponShotID);
    }

    public void UpdateShotsAlreadyUnlocked()
    {
        mLastWeaponShotID = mWeaponShotID;
    }

	/// <summary>
	/// Clears the total and every per-theme boss count and saves them; the current weapon mode
	/// index is left as it is.
	/// </summary>
	public void LockAllAmmos()
	{
		mNumBossDefeats = 0;
		mPairData.SetValue(_NumBossDefeatsPairKey, mNumBossDefeats.ToString());
        for (int i = 0; i < mBossDefeateCounts.Count; i++) 
        {
            mBossDefeateCounts[i].mCount = 0;
            mPairData.SetValue(_NumBossDefeatsPairKey + mBossDefeateCounts[i].mThemeID, mBossDefeateCounts[i].mCount.ToString());
        }
        PairDataPlayerPrefs.Save();
	}
    /// <summary>
    /// Holds the speed saved by the latest SetSpeed call, -1 until the first such call.
    /// </summary>
    private float mOldSpeed = -1;
    public void SetSpeed(float inSpeed)
    {
        // Each call overwrites the saved value, so after SetSpeed(5) and then SetSpeed(0),
        // restoring gives 5, not the speed before both calls.
        mOldSpeed = Speed;
        Speed = inSpeed;
    }
    public void RestoreToSpeedBeforeDeath()
    {
        Speed = mOldSpeed;
    }
    /// <summary>
    /// Drops the references to the weapon data arrays when this object is destroyed.
    /// </summary>
    void OnDestroy()
    {
       
        _ShootingData = null;
        _BlastShootingData = null;
        _WeaponsData = null;
        _WeaponModeUnlockData = null;
    }
}

/// <summary>
/// A projectile that destroys every obstacle it touches, spawning the collide effect there when one
/// is set.
/// </summary>
public class CycleDeath : CycleProjectile {

    /// <summary>
    /// Unregisters from the projectile manager before destroying itself; the hit flag plays no
    /// part.
    /// </summary>
    public override void DestroySelf(bool hit)
    {
        PrProjectileManager.DestroyProjectile(gameObject);
        Destroy(gameObject);    
    }

    public override void OnTriggerEnter(Collider c)
    {
        // Only objects whose root has a CycleObstacle count; the collider's own object is
        // destroyed, which may be a child and not the root.
        CycleObstacle obst = c.transform.root.gameObject.GetComponent<CycleObstacle>();
        if(obst != null)
        {
            if(_CollideEffect)
            {
                GameObject.Instantiate(_CollideEffect, c.transform.position, c.transform.rotation);
            }
            Destroy(c.gameObject);
        }
    }
}

[System.Serializable]
public class CycleMinMax
{
    public int _Min;
    public int _Max;
}

[System.Serializable]
public class CycleDifficultySettings
{
    public float _CycleSpeed;
    public CycleMinMax _ObstacleDistance;
    public CycleMinMax _ObstacleCount;
    public GameObject[] _Obstacles;
    public float _ShieldChance;
    public CycleMinMax _ShieldCount;
    public GameObject[] _Shields;
    public Color _Color1;
    public Color _Color2;
    /// <summary>
    /// Number of obstacle sets between content pieces, 1 unless changed in the inspector.
    /// </summary>
    public int _SetsBetweenContent = 1;
    public CycleDifficultyMode _DifficultyMode;
}

[System.Serializable]
public class CycleContentSettings
{
    public GameObject _BigBoss;
    public float _BigBossDistance;
    public GameObject[] _Monster;
    public float _MonsterDistance;
    public float _CycleSpeed;
    public float _CycleBrakeTime;
    public Vector3 _CameraOffset;
    public float _BlankChangeTime;
    public int _MonstersToLevelUp;
     
    public string _LevelUpText;
	public int _LevelUpTextID;

    public string _HyperModeText;
	public int _HyperModeTextID;
}

[System.Serializable]
public class CycleLessonData
{
    public int _LessonID;
	public CycleDifficultyMode _Difficulty; 
    public int _CorrectAnswersToBeatBoss;
    public float _MathSessionDuration;
}

[System.Serializable]
public class CycleContentRewardSettings
{
    public string _Title;
    public int _TitleID;
    public int _NumCorrect;
    public int _BlastsEarned;
    public int _BonusPoints;
}
[System.Serializable]
public class CycleTutorialStage
{
	public string 	_Description;
	public int              _DescriptionID;
	public float	_Distance;
	public string 	_UiItem;
	public string[] _FlashItems;
	public CycleDifficultySettings _Settings;
	public AudioClip[]	_Dialogs;
}
