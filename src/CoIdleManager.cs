using UnityEngine;

/// <summary>
/// Plays a screen's idle voice-overs: once started, the next of _IdleClips every _IdleTime seconds
/// (and at once on OnIdlePlay, e.g. the help button).
/// </summary>
public class CoIdleManager : MonoBehaviour
{
	public AudioClip[] _IdleClips;
	public float _IdleTime = 15.0f;

	private bool mStarted = false;
	private float mTimer = 0.0f;
	private int mNextClip = 0;

	public void StartIdles()
	{
		mStarted = true;
		mTimer = _IdleTime;
	}

	public void OnIdlePlay()
	{
		mTimer = _IdleTime;
		if (_IdleClips == null || _IdleClips.Length == 0)
		{
			return;
		}
		SnChannel.Play(_IdleClips[mNextClip], "VO_Pool", true);
		mNextClip = (mNextClip + 1) % _IdleClips.Length;
	}

	void Update()
	{
		if (!mStarted)
		{
			return;
		}
		mTimer -= Time.deltaTime;
		if (mTimer <= 0.0f)
		{
			OnIdlePlay();
		}
	}
}
