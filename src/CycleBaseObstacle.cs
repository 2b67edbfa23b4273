/*
 * Places a group of obstacle transforms along the track spline when it is spawned, and removes the
 * group once the player passes its delete distance, counting that as a dodge. Placement uses the
 * current track and spills over onto the next one. A rotate script on the group is switched off
 * and copied onto each obstacle instead.
 */
using UnityEngine;

public class CycleBaseObstacle : MonoBehaviour 
{
	public Transform[] _Obstacles;
	public float 		_Length;
	[System.NonSerialized]
	public CycleObstacleType		_Type;
	[System.NonSerialized]
    public float		_DeleteDistance;
	
	public void Setup ( float distance, CycleTrack currentTrack, CycleTrack nextTrack )
	{
		// Check if parent object has
		ObRotate rotate = GetComponent<ObRotate> ();
		if( rotate != null )
		{
			rotate.enabled = false;
		}

		if (_Obstacles != null && _Obstacles.Length > 0)
		{
			foreach( Transform obj in _Obstacles )
			{
				// A null entry is skipped; the remaining obstacles are still placed.
				if( obj == null ) continue;
				
				CycleTrack SplinetoUse =  currentTrack;
				
				Vector3 pos = obj.localPosition;
				
				
				// Example: a group distance of 95, a local z of 10 and a current spline 100 long
				// give 105, so the obstacle is placed at 5 on the next track.
				float position = distance + pos.z;
				
				if ( position > SplinetoUse.mSpline.mLinearLength )
				{
					position -= SplinetoUse.mSpline.mLinearLength;
					SplinetoUse = nextTrack;
				}
				Quaternion quaternoin = default(Quaternion);
				
				SplinetoUse.mSpline.GetPosQuatByDist( position, ref pos, ref quaternoin);
				
				Quaternion lRotation = obj.localRotation;
				
				obj.position = pos;
				obj.rotation = quaternoin;
				obj.localRotation = lRotation;

				// If Mine has rotate script and obstacle dont have it
				if( rotate != null )
				{
					CycleObRotate newRotate = obj.gameObject.AddComponent<CycleObRotate>();
					newRotate._Speed = rotate._Speed;
				}
			}
		}
	}
	
	public void Update ()
	{
		if( CycleGameManager.pInstance._TotalDistance > _DeleteDistance )
		{
			if(GameSettings.pInstance.pUserAchievement != null && CycleGameManager.pInstance._TutorialMode==false){
				int achieveCount = GameSettings.pInstance.pTotalEnemiesDodged+1;
				
				// The stored dodge count only grows while the new value is below group 0's
				// MaxQuantity, so it tops out one short of that; the achievement still receives
				// the new value. Example: with MaxQuantity 50 and 49 stored, 49 is kept and 50 is
				// reported.
				if(achieveCount < GameSettings.pInstance.pUserAchievement._AchGrp[0]._QuantityInfo.MaxQuantity)
					GameSettings.pInstance.pTotalEnemiesDodged++;
			
				GameSettings.pInstance.pUserAchievement.ProcessAchieveMents(AchieveMentType.DodgeEnemies,achieveCount);
			}
			

			// Removed from the manager's list first, because Destroy only takes effect at the end
			// of the frame.
			CycleGameManager.pInstance._ObstacleList.Remove( this );
			Destroy ( gameObject );
		}
	}


	void OnDestroy()
	{
		Renderer[] renderers = gameObject.GetComponentsInChildren<Renderer>();
		foreach (Renderer r in renderers)
		{
			// Renderer.materials returns per-renderer material instances, which are destroyed here
			// along with the object.
			foreach (Material m in r.materials)
			{
				Destroy( m );
			}
		}
	}
}
