using System.Collections;
using UnityEngine;

/// <summary>
/// The 3-D lesson cube: intro, spin and open/close animations, each reporting to a message
/// object when it ends. The intro and the spin turn the cube once around its up axis; opening
/// stretches it to its full size and closing shrinks it flat.
/// </summary>
public class ObInfoCube : MonoBehaviour
{
	// Seconds each animation takes.
	private const float ANIM_TIME = 0.5f;

	private Vector3 mScale;
	private Quaternion mRotation;
	private bool mStored;

	public void Reset()
	{
		StopAllCoroutines();
		Store();
		transform.localScale = mScale;
		transform.localRotation = mRotation;
	}

	public void PlayIntroAnim(GameObject inMsgObject, string inMessage)
	{
		PlaySpinAnim(inMsgObject, inMessage);
	}

	public void PlaySpinAnim(GameObject inMsgObject, string inMessage)
	{
		Store();
		StartCoroutine(Animate(360f, transform.localScale, inMsgObject, inMessage));
	}

	public void StretchOpen(GameObject inMsgObject, string inMessage, bool inOpen)
	{
		Store();
		Vector3 target = inOpen ? mScale : new Vector3(mScale.x, 0f, mScale.z);
		StartCoroutine(Animate(0f, target, inMsgObject, inMessage));
	}

	private void Store()
	{
		if (!mStored)
		{
			mStored = true;
			mScale = transform.localScale;
			mRotation = transform.localRotation;
		}
	}

	private IEnumerator Animate(float inDegrees, Vector3 inScale, GameObject inMsgObject, string inMessage)
	{
		Quaternion startRotation = transform.localRotation;
		Vector3 startScale = transform.localScale;
		float time = 0f;
		while (time < ANIM_TIME)
		{
			yield return null;
			time += Time.deltaTime;
			float t = Mathf.Clamp01(time / ANIM_TIME);
			transform.localRotation = startRotation * Quaternion.Euler(0f, inDegrees * t, 0f);
			transform.localScale = Vector3.Lerp(startScale, inScale, t);
		}
		if (inMsgObject != null)
		{
			inMsgObject.SendMessage(inMessage);
		}
	}
}
