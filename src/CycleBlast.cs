/*
 * Blast projectile that, on touching a live obstacle, spawns a hit effect and a floating +points
 * label, adds the obstacle's points to the HUD score, counts an enemy destroyed outside tutorial
 * mode and deletes the touched object. DestroySelf unregisters from PrProjectileManager before
 * destroying the object.
 */
using UnityEngine;

public class CycleBlast : CycleProjectile 
{
	public override void DestroySelf ( bool hit )
	{
		PrProjectileManager.DestroyProjectile(gameObject);
		Destroy(gameObject);
	}
	
	#region Collision Handling
	public override void OnTriggerEnter( Collider c )
	{
		// The obstacle is looked up on the collider's root, but only the collider's own object is
		// destroyed below.
		CycleObstacle obj = c.transform.root.gameObject.GetComponent<CycleObstacle> ();
		if (obj != null)
		{
			if( obj._HitPoints > 0 )
			{
				if (_CollideEffect)
				{
					Instantiate(_CollideEffect, c.transform.position, c.transform.rotation);
				}
				
				CycleGameManager.pInstance._HUDObject.SendMessage( "AddScore", obj._Points );
				if( _PointText != null )
				{
					GameObject pointObj = Instantiate(_PointText, c.transform.position, Quaternion.identity) as GameObject;	
					TextMesh mesh = pointObj.GetComponent<TextMesh>();
					mesh.text = "+" + obj._Points;	
				}
				
				if(GameSettings.pInstance.pUserAchievement != null && CycleGameManager.pInstance._TutorialMode==false){
					int achieveCount = GameSettings.pInstance.pTotalEnemiesDestroyed+1;
					
					// Same capped counter as for dodging, but using achievement group 1.
					if(achieveCount < GameSettings.pInstance.pUserAchievement._AchGrp[1]._QuantityInfo.MaxQuantity)
						GameSettings.pInstance.pTotalEnemiesDestroyed++;
				
					GameSettings.pInstance.pUserAchievement.ProcessAchieveMents(AchieveMentType.DestroyEnemies,achieveCount);
				}
				
				Destroy( c.gameObject );
			}
		}
	}
	#endregion
}
