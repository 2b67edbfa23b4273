using System;
using UnityEngine;

/// <summary>
/// Particle emitter placed on a ui object; _Emitter holds where it emits (screen position).
/// </summary>
public class UiEmitter : MonoBehaviour
{
	[Serializable]
	public class EmitterInfo
	{
		public Vector2 _Position;
	}

	public EmitterInfo _Emitter = new EmitterInfo();
}
