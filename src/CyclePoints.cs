/*
 * Floating label that takes the player's rotation, rises along its own up axis at _Speed and
 * destroys itself after _LifeTime seconds.
 */
using UnityEngine;

public class CyclePoints : MonoBehaviour
{
	public float _Speed;
	public float _LifeTime = 1f;

	private float mDestroyTimer;

	private Transform mTransform;

	// Use this for initialization
	void Start ()
	{
		mDestroyTimer = _LifeTime;
		mTransform = transform;
	}
	
	// Update is called once per frame
	void Update ()
	{
		mTransform.rotation = CycleGameManager.pInstance._CycleController.transform.rotation;
		mTransform.Translate(0, _Speed * Time.deltaTime, 0);

		mDestroyTimer -= Time.deltaTime;
		if (mDestroyTimer <= 0.0f)
			Destroy(gameObject);
	}
}
