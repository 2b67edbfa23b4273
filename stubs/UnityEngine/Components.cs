// Stand-in for the Unity engine's built-in components (Renderer, MeshRenderer, Collider, BoxCollider,
// Camera, Light, AudioSource, AudioListener, Animation, AnimationState, ParticleSystem, TextMesh): no
// rendering, physics or sound; they hold the state the scripts set and read.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

	public enum AudioRolloffMode { Logarithmic = 0, Linear = 1, Custom = 2 }

	public class Renderer : Component
	{
		internal Material[] mMaterials = new Material[0];
		private bool mInstanced;

		public bool enabled { get; set; } = true;

		// As in Unity, reading material or materials gives this renderer its own copies.
		public Material material
		{
			get { Instance(); return mMaterials.Length > 0 ? mMaterials[0] : null; }
			set { mMaterials = new[] { value }; mInstanced = true; }
		}

		public Material[] materials
		{
			get { Instance(); return (Material[])mMaterials.Clone(); }
			set { mMaterials = (Material[])value.Clone(); mInstanced = true; }
		}


		private void Instance()
		{
			if (mInstanced) return;
			mInstanced = true;
			if (mMaterials.Length == 0) mMaterials = new[] { new Material((Shader)null) };
			for (int i = 0; i < mMaterials.Length; i++)
				if (mMaterials[i] != null) { mMaterials[i] = new Material(mMaterials[i]); mMaterials[i].name += " (Instance)"; }
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;

		// The world-space box around the collider (a unit box where no size is given).
		public virtual Bounds bounds { get { return Bounds.Around(transform, Vector3.zero, Vector3.one); } }

		// A ray against this collider alone: its world box (bounds), entered from outside within maxDistance.
		public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit();
			Bounds b = bounds;
			float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z };
			float[] lo = { b.min.x, b.min.y, b.min.z }, hi = { b.max.x, b.max.y, b.max.z };
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			for (int i = 0; i < 3; i++)
			{
				if (d[i] == 0f) { if (o[i] < lo[i] || o[i] > hi[i]) return false; continue; }
				float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
				near = Mathf.Max(near, Mathf.Min(t1, t2));
				far = Mathf.Min(far, Mathf.Max(t1, t2));
			}
			if (near < 0f || near > far || near > maxDistance) return false;
			hitInfo.m_Collider = this;
			return true;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;

		public override Bounds bounds { get { return Bounds.Around(transform, center, size); } }
	}

	public class Camera : Behaviour
	{
		public float fieldOfView { get; set; } = 60f;

		// The first enabled camera tagged "MainCamera".
		public static Camera main
		{
			get
			{
				foreach (GameObject go in EngineHost.SceneObjects())
				{
					if (!go.activeInHierarchy || go.tag != "MainCamera") continue;
					Camera c = go.GetComponent<Camera>();
					if (c != null && c.enabled) return c;
				}
				return null;
			}
		}

		// A perspective ray through the screen point (pixels, origin bottom-left).
		public Ray ScreenPointToRay(Vector3 position)
		{
			float aspect = (float)Screen.width / Screen.height;
			float tan = (float)System.Math.Tan(fieldOfView * Mathf.Deg2Rad * 0.5f);
			float nx = (position.x / Screen.width * 2f - 1f) * tan * aspect;
			float ny = (position.y / Screen.height * 2f - 1f) * tan;
			return new Ray(transform.position, transform.TransformDirection(new Vector3(nx, ny, 1f)));
		}
	}

	public sealed class Light : Behaviour
	{
		public float intensity { get; set; } = 1f;
	}

	public sealed class AudioListener : Behaviour
	{
	}

	// Audio plays nothing in the stand-in.
	public sealed class AudioSource : Behaviour
	{
		public float minDistance { get; set; } = 1f;
		public AudioRolloffMode rolloffMode { get; set; }
	}

	// A clip carries its name and length (no key frames in the stand-in).
	public sealed class AnimationClip : Object
	{
		public float length { get; set; } = 1f;
	}

	public sealed class AnimationState
	{
		private float mStartTime;
		private float mStoppedTime;
		private bool mRunning;

		internal AnimationState(AnimationClip clip, string name) { this.clip = clip; this.name = name; }

		public AnimationClip clip { get; }
		public string name { get; }
		public float length { get { return clip.length; } }
		public float speed { get; set; } = 1f;
		public WrapMode wrapMode { get; set; }

		// A running state follows the game clock; a Once (or Default) state stops and rewinds at its end.
		public float time
		{
			get
			{
				if (!mRunning) return mStoppedTime;
				float t = (Time.time - mStartTime) * speed;
				if ((wrapMode == WrapMode.Once || wrapMode == WrapMode.Default) && length > 0f && t >= length)
				{
					mRunning = false;
					mStoppedTime = 0f;
					return 0f;
				}
				return t;
			}
			set
			{
				if (mRunning) mStartTime = Time.time - (speed == 0f ? 0f : value / speed);
				else mStoppedTime = value;
			}
		}

		public float normalizedTime
		{
			get { return length > 0f ? time / length : 0f; }
			set { time = value * length; }
		}

		internal bool Running { get { _ = time; return mRunning; } }

		internal void Play() { float t = time; mRunning = true; time = t; }
		internal void Halt(bool rewind) { float t = time; mRunning = false; mStoppedTime = rewind ? 0f : t; }
	}

	// Plays named clips that the host adds (AddClip); a state's time follows the game clock.
	public sealed class Animation : Behaviour
	{
		private readonly Dictionary<string, AnimationState> mStates = new Dictionary<string, AnimationState>();

		public AnimationState this[string name]
		{
			get { AnimationState s; return mStates.TryGetValue(name, out s) ? s : null; }
		}

		public void AddClip(AnimationClip clip, string newName) { mStates[newName] = new AnimationState(clip, newName); }

		public AnimationClip GetClip(string name) { AnimationState s = this[name]; return s != null ? s.clip : null; }

		public bool IsPlaying(string name) { AnimationState s = this[name]; return s != null && s.Running; }

		// No blending in the stand-in: the named state plays, the others stop where they are.
		public void CrossFade(string animation, float fadeLength)
		{
			AnimationState s = this[animation];
			if (s == null)
			{
				Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!");
				return;
			}
			foreach (AnimationState other in mStates.Values)
				if (other != s && other.Running) other.Halt(false);
			if (!s.Running) { s.time = 0f; s.Play(); }
		}

		public void Stop()
		{
			foreach (AnimationState s in mStates.Values) s.Halt(true);
		}
	}

	public sealed class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }

		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public sealed class TextMesh : Component
	{
		public string text { get; set; } = "";
	}
}
