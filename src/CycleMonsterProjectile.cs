/*
 * Projectile thrown by the boss: it runs toward lower positions along the track splines, steering
 * its roll toward a target angle, and when it touches the player's cycle it reports damage to the
 * HUD and destroys itself.
 */
using UnityEngine;

public class CycleMonsterProjectile : CycleProjectile
{
	private float mRotationTarget;
	
	public int _BulletDamage = 20;
	
	public void SetRotationTarget(float rotation)
	{
		mRotationTarget = rotation;
	}
	
	public override void SetPosOnSpline(float p)
	{
		// At or below 0 it moves onto the first track's spline, with -2 on a spline of length 100
		// becoming 98; if it is already on that spline it destroys itself.
		if (p <= 0)
		{
			CycleTrack originalTrack = CycleGameManager.pInstance._TrackList[0].GetComponent<CycleTrack>();
			if (mSpline == originalTrack.mSpline)
			{
				DestroySelf(false);
				return;
			}
			SetSpline(originalTrack.mSpline);
			p += mSpline.mLinearLength;
		}
		
		CurrentPos = p;
		Vector3 rotPos;
		Quaternion rotQuat;
		CurrentPos = mSpline.GetPosQuatByDist(CurrentPos, out rotPos, out rotQuat);
		
		Vector3 fwdPos;
		// Steering runs only when moving backward and not at the very start; angular velocity
		// grows by _AngularSpeed per second toward the target, is clamped to ±_AngularSpeed, and
		// is zeroed within 5 degrees.
		if (Speed < 0 && CurrentPos - 0.01 > 0)
        {
			mSpline.GetPosQuatByDist(CurrentPos - 0.01f, out fwdPos, out rotQuat);
			
			//if the right rotation acc to spline
			if (Mathf.Abs(mRotationTarget - mRotation) > 5)
			{	//should adjust
				float individualMulVel = 0.0f;
				individualMulVel = (_AngularSpeed * Time.deltaTime);
				if (mRotationTarget < mRotation)
				{
					individualMulVel = -(individualMulVel);
				}
				mVelocity += individualMulVel;			

				if (mVelocity > _AngularSpeed) 
				{
					mVelocity = _AngularSpeed;
				} else if (mVelocity < -_AngularSpeed) 
				{
					mVelocity = -_AngularSpeed;
				}
			}
			else
			{
				mVelocity = 0;
			}			
			
			mRotation += mVelocity * Time.deltaTime;
			mRotation = mRotation % 360;
        }
        transform.rotation = rotQuat;
		transform.position = rotPos;
		mPreviousPos = rotPos;
		transform.RotateAround(transform.position, transform.forward, mRotation);
	}

    public override void OnTriggerEnter(Collider c)
    {
        CycleController ctrl = c.transform.root.gameObject.GetComponent<CycleController>();
        if (ctrl != null)
        {
			// Damage goes to the HUD as a negative health change.
			CycleGameManager.pInstance._HUDObject.SendMessage("UpdateHealth", -_BulletDamage);
            DestroySelf(true);
        }
    }
}
