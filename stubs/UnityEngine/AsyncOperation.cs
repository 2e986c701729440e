// Stand-in for UnityEngine's AsyncOperation: a scene load/unload that advances over the next frames.
using System;

namespace UnityEngine
{
	public class AsyncOperation : YieldInstruction
	{
		readonly Action finish;
		readonly bool immediate;

		public float progress { get; private set; }
		public bool isDone { get; private set; }
		public bool allowSceneActivation { get; set; } = true;

		internal AsyncOperation(Action finish, bool immediate)
		{
			this.finish = finish;
			this.immediate = immediate;
		}

		// One frame of work: loading reaches 0.9 over two frames, then finishes once activation is allowed.
		internal void Advance()
		{
			if (isDone) return;
			if (!immediate && progress < 0.9f)
			{
				progress = Math.Min(0.9f, progress + 0.45f);
				return;
			}
			if (!allowSceneActivation) return;
			progress = 1f;
			isDone = true;
			finish?.Invoke();
		}

		internal static AsyncOperation Done()
		{
			AsyncOperation op = new AsyncOperation(null, true);
			op.progress = 1f;
			op.isDone = true;
			return op;
		}
	}
}
