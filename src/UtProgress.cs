using System.Collections.Generic;

namespace CyclingMadness
{
	/// <summary>
	/// Overall progress of named tasks: the mean of their progress values (0..1).
	/// </summary>
	public class UtProgress
	{
		private Dictionary<string, float> mTasks = new Dictionary<string, float>();

		public float pProgress { get; private set; }

		public void AddTask(string inTask)
		{
			mTasks[inTask] = 0f;
		}

		public void UpdateTask(string inTask, float inProgress)
		{
			mTasks[inTask] = inProgress;
		}

		/// <summary>
		/// With no task added the progress stays 0.
		/// </summary>
		public void Recalculate()
		{
			if (mTasks.Count == 0)
			{
				pProgress = 0f;
				return;
			}
			float sum = 0f;
			foreach (float progress in mTasks.Values)
			{
				sum += progress;
			}
			pProgress = sum / mTasks.Count;
		}
	}
}
