/*
 * Power-up obstacle that sets its type to POWERUP in Awake and carries a _Health amount.
 */
using UnityEngine;

//PowerUp OBSTACLE class
public class CyclePowerUp : CycleBaseObstacle
{
    public int _Health;

	public void Awake()
	{
		_Type = CycleObstacleType.POWERUP;
	}

}
