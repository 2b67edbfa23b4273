/*
 * Obstacle group whose child transforms each start with _HitPoints. TakeHit counts a destroyed
 * enemy for achievements outside tutorial mode, taking one point from the matching transform and
 * returning what is left.
 */
using UnityEngine;

public class CycleObstacle : CycleBaseObstacle
{
	public int _HitPoints = 1;
	public int _Points;
	public int _FullDamage;
	public int _PartialDamage;
	private int[] mObstacleHitPoints;
	
	public void Awake()
	{
		_Type = CycleObstacleType.OBSTACLE;
		mObstacleHitPoints = new int[_Obstacles.Length];
		for (int i = 0; i < _Obstacles.Length; i++)
		{
			mObstacleHitPoints[i] = _HitPoints;
		}
	}

    public int TakeHit(Transform obstacle)
    {
        //count destroyed enemies for achievements
        if (GameSettings.pInstance.pUserAchievement != null
            && !CycleGameManager.pInstance._TutorialMode)
        {
            int totalEnemies = GameSettings.pInstance.pTotalEnemiesDestroyed + 1;
            // The stored total grows only while below the group's maximum, but the achievement
            // check always gets the new total.
            if (totalEnemies < GameSettings.pInstance.pUserAchievement._AchGrp[1]._QuantityInfo.MaxQuantity)
                GameSettings.pInstance.pTotalEnemiesDestroyed = totalEnemies;
            GameSettings.pInstance.pUserAchievement.ProcessAchieveMents(AchieveMentType.DestroyEnemies, totalEnemies);
        }

        for (int i = 0; i < _Obstacles.Length; i++)
        {
            if (obstacle == _Obstacles[i])
            {
                mObstacleHitPoints[i]--;
                return mObstacleHitPoints[i];
            }
        }
        // A transform not in the group returns 0, after the achievement count has been updated.
        return 0;
    }
}
