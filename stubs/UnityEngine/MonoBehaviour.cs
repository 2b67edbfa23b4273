// Stand-in for the Unity engine (UnityEngine.MonoBehaviour and its yield instructions): scripts with
// the lifecycle messages the engine loop calls (see EngineHost), coroutines and Invoke.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool mAwoken;
		internal bool mStarted;
		internal bool mOnEnableCalled;
		internal readonly List<Coroutine> mCoroutines = new List<Coroutine>();
		internal readonly List<EngineHost.InvokeEntry> mInvokes = new List<EngineHost.InvokeEntry>();

		// Only the GUI record is kept, so there is no layout pass to skip.
		public bool useGUILayout = true;

		public Coroutine StartCoroutine(IEnumerator routine) { return EngineHost.StartCoroutine(this, routine); }



		public void StopAllCoroutines()
		{
			foreach (Coroutine c in mCoroutines.ToArray()) EngineHost.StopCoroutine(c);
		}

		public void Invoke(string methodName, float time) { mInvokes.Add(new EngineHost.InvokeEntry(methodName, Time.time + time, -1f)); }

		public void CancelInvoke() { mInvokes.Clear(); }


	}

	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float m_Seconds;

		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}

	// A running coroutine: a stack of iterators (nested IEnumerator yields run inside it).
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour mOwner;
		internal readonly Stack<IEnumerator> mStack = new Stack<IEnumerator>();
		internal bool mDone;
		internal int mWaitFrame = -1;
		internal float mResumeAt = -1f;
		internal Coroutine mWaitFor;

		internal Coroutine() { }
	}
}
