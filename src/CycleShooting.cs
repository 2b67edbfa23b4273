/*
 * Serializable weapon settings plus the cycle's firing logic. Fire spawns a volley through
 * PrProjectileManager and starts a cooldown that Update counts down each frame, reporting progress
 * to the HUD for blast weapons. InitializeWeapon measures each fire marker's offset and angle so
 * that volleys cycle through the markers; without a CycleWeapon, shots fan out by
 * _AngleBetweenProjectile instead. CycleAnims and CycleWeaponModeUnlockData are plain serialized
 * data.
 */
using UnityEngine;
using System;

[Serializable]
public class CycleAnims {
	public string _Idle;
	public string _Drive;
	public string _DriveLeft;
	public string _DriveRight;
	public string _TakeHit;	
}

[Serializable]
public class CycleShooting {
	public GameObject 	_Projectile;
	public Vector3 		_ProjectileStartOffset = Vector3.zero;
	public string		_Animation;
	public float		_FireDelay;
	public float		_RateOfFire = 5f;
	public AudioClip	_Sound;
	public float		_ShotRate = 5f;	
	public float		_AngleBetweenProjectile = 15.0f;

	public bool 		_IsSelected = false;
	public WEAPON_TYPE	_WeaponType;
	public int			_WeaponId;
	public GameObject	_GunPrefab;
	public LocaleString _InvItemGrayedOutClickMsg;
	public LocaleString _BuyInvItemFromStoreMsg;

	/// <summary>
	/// Null means fan-out firing; only InitializeWeapon sets it.
	/// </summary>
	CycleWeapon			mWeapon;

	/// <summary>
	/// Kept between volleys, so successive shots move on to the next fire marker.
	/// </summary>
	int					mCurrentWeaponIndex		=	0;
	bool 				mIsFired				=	false;
	float				mElapsedTime			=	0;
	
	public bool pIsFired
	{
		get { return mIsFired; }
		set { mIsFired = value; }
	}
	
	public void Fire( int inNumShots, float speed, GameObject inTargetCycleObj, Spline inSpline, float inCurrentPos, float inRotation ) {
		mIsFired = true;
		ProcessProjection ( inTargetCycleObj, inSpline, inCurrentPos, inRotation, inNumShots, speed );
	}
	
	
	public void Update( GameObject inTargetCycleObj, Spline inSpline, float inCurrentPos, float inRotation ) {
		if (mIsFired) {
			mElapsedTime += Time.deltaTime;
			
			if( _WeaponType == WEAPON_TYPE.BLAST ) {
				// The bar value is elapsed time times the rate, so it reaches 1 at the end of a
				// normal cooldown.
				CycleGameManager.pInstance._HUDObject.SendMessage("UpdateReloadingBar", mElapsedTime * _RateOfFire, SendMessageOptions.DontRequireReceiver);
			}
			bool isLowEnd = CycleGameManager.pInstance._IsLowEndDevice;
			
			// The cooldown is 1/_RateOfFire seconds, or three times that on low-end devices unless
			// the controller fires single shots. Example: a rate of 5 gives 0.2 seconds, or 0.6 on
			// a low-end device firing several shots.
			if((isLowEnd && mElapsedTime > 3/_RateOfFire) || (isLowEnd && mElapsedTime > 1/_RateOfFire && CycleGameManager.pInstance._CycleController.pWeaponNumShots == 1) || (!isLowEnd && mElapsedTime > 1/_RateOfFire))
			{						
				mElapsedTime = 0;
				mIsFired = false;
				if( _WeaponType == WEAPON_TYPE.BLAST ) 
				{
					CycleGameManager.pInstance._HUDObject.SendMessage( "ToggleBlastBtn", false, SendMessageOptions.DontRequireReceiver );
				}
			}
		}
	}
	
	
	public void ProcessProjection (	GameObject inTargetCycleObj, Spline inSpline, 
									float inCurrentPos, float inRotation, int inNumItems, float speed ) // Rotation and Speed for current set
	{	
		// Offset for position
		float xOffset = - ( Mathf.FloorToInt( inNumItems / 2 ) + ( inNumItems%2 == 0 ? -0.5f : 0f ) );
		bool fireMultiple = true;
		
		if( mWeapon != null ) 
		{
			// A volley with at least as many shots as there are markers always starts from marker
			// 0.
			if( inNumItems >= mWeapon._WeaponData.Length || mCurrentWeaponIndex >= mWeapon._WeaponData.Length ) mCurrentWeaponIndex = 0; 
		}
		CycleProjectile refObj = null;

		for( int i = 0; i < inNumItems; ++i )
		{
			GameObject newProj = PrProjectileManager.FireAProjectile(inTargetCycleObj, Vector3.zero, _Projectile);
			CycleProjectile proj = newProj.GetComponent<CycleProjectile>();
			proj.SetSpline(inSpline);
			if( i == 0 ) // Point reference to first projectile
			{
				refObj = proj;
			}
			else
			{
				// Every later projectile points back to the first projectile of the same volley.
				proj.pRefProjectile = refObj;
			}

			if( mWeapon != null ) 
			{
				if ( fireMultiple )     
				{	
					proj.pRotation  	= inRotation + mWeapon._WeaponData[ mCurrentWeaponIndex ]._Rotation;
					proj.SetPosOnSpline( inCurrentPos + mWeapon._WeaponData[ mCurrentWeaponIndex ]._PositionOffsetZ );
				}
				else
				{
					proj.pRotation  	= inRotation;
					proj.SetPosOnSpline( inCurrentPos + mWeapon._WeaponData[ 0 ]._PositionOffsetZ );
				}
			}
			else
			{
				proj.pRotation  	= inRotation;
				proj.SetRotationTween( xOffset * _AngleBetweenProjectile );
				proj.SetPosOnSpline( inCurrentPos + _ProjectileStartOffset.z);
			}
			
			// A speed of -1 keeps the prefab's own speed.
			if ( speed != -1 )
			{
				proj._Speed = speed;
			}
			++xOffset;
			++mCurrentWeaponIndex;
			// Past the last marker, a volley at least as large as the marker count fires its
			// remaining shots with the base rotation and marker 0's offset, while smaller volleys
			// wrap back to marker 0. Example: two markers and three shots use marker 0, then
			// marker 1, then the base aim.
			if( mWeapon != null && mCurrentWeaponIndex >= mWeapon._WeaponData.Length )
			{
				if( inNumItems >= mWeapon._WeaponData.Length )
				{
					fireMultiple = false;
				}
				else
				{
					mCurrentWeaponIndex = 0;
				}
			}
		}
		
		// The sound plays once per volley, not once per projectile.
		if( _Sound != null)
		{
			SnChannel.Play(_Sound, true);
		}
	}
	
	public bool IsFired()
	{
		if( mIsFired )
		{
			return true;
		}
		return false;
	}
	
	public void InitializeWeapon( GameObject inCycleObject, GameObject inWeaponObject ) 
	{
		// An explicit weapon object takes priority; otherwise the first CycleWeapon under the
		// cycle is used.
		if (inWeaponObject != null)
		{
			mWeapon = inWeaponObject.GetComponent<CycleWeapon>();
		}
		else
		{
			mWeapon = inCycleObject.GetComponentInChildren<CycleWeapon>();
		}

		if( mWeapon != null ) 
		{
			mCurrentWeaponIndex = 0;

			if( mWeapon != null )
			{
				foreach( CycleWeaponData weaponData in mWeapon._WeaponData )
				{
					// World-space z distance from the cycle to the marker.
					Vector3 vZ = weaponData._FireMarkers.position - inCycleObject.transform.position; 
					weaponData._PositionOffsetZ = vZ.z;

					Vector3 vectorToWeapon = inCycleObject.transform.InverseTransformPoint( weaponData._FireMarkers.position );
					vectorToWeapon.z = 0;
					// The angle is measured in the cycle's local XY plane from straight down,
					// giving 0 to 180, and is then signed by the cross product. Example: a marker
					// on the local +x side gives +90, and one on the -x side gives -90.
					weaponData._Rotation = Vector3.Angle( -Vector3.up, vectorToWeapon );

					Vector3 crossVector = Vector3.Cross( -Vector3.up, vectorToWeapon );

					if( Vector3.Dot( Vector3.forward, crossVector ) < 0 ) 
					{
						weaponData._Rotation *= -1f;
					}
				}
			}
		}
	}

}

/// <summary>
/// Serializable, so Unity saves and edits these values when the type is a field of a component.
/// </summary>
[Serializable]
public class CycleWeaponModeUnlockData
{
	public int 			_NumBossToDefeat = 0;
	public int			_NumDiffrentBossToDefeat = 0;
	public float		_ProjectileSpeed;
	public int			_NumProjectiles;
	public Texture2D		_IconTexture;
	
	public string 		_ShotName;
	public int 			_ShotNameID;
	public string		_ShotDescription;
	public int 			_ShotDescriptionID;
}
