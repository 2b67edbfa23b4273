using System;
using UnityEngine;

/// <summary>
/// The 3-D lesson cube: intro, spin and open/close animations, each reporting to a message
/// object when it ends.
/// </summary>
public class ObInfoCube : MonoBehaviour
{
	public void Reset()
	{
		throw new NotImplementedException();
	}

	public void PlayIntroAnim(GameObject inMsgObject, string inMessage)
	{
		throw new NotImplementedException();
	}

	public void PlaySpinAnim(GameObject inMsgObject, string inMessage)
	{
		throw new NotImplementedException();
	}

	public void StretchOpen(GameObject inMsgObject, string inMessage, bool inOpen)
	{
		throw new NotImplementedException();
	}
}
