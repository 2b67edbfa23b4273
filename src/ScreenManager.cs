using UnityEngine;

/// <summary>
/// Keeps screen-wide settings (a scene object; pInstance is the live one).
/// </summary>
public class ScreenManager : MonoBehaviour
{
	private static ScreenManager mInstance = null;

	public static ScreenManager pInstance
	{
		get { return mInstance; }
	}

	public bool pNeverSleep { get; set; }

	void Awake()
	{
		mInstance = this;
	}

	void OnDestroy()
	{
		if(mInstance == this)
			mInstance = null;
	}
}
