// Stand-in for UnityEngine's Coroutine: a running IEnumerator of a MonoBehaviour, stepped by the frame loop.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour owner;
		readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object waitingFor;
		internal float waitUntil;
		internal int lastStepFrame = -1;
		internal bool done;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			stack.Push(routine);
		}

		internal void Stop()
		{
			done = true;
			owner.coroutines.Remove(this);
		}

		internal bool Ready()
		{
			if (done || lastStepFrame == Time.frameCount) return false;
			switch (waitingFor)
			{
				case WaitForSeconds _: return Time.time >= waitUntil;
				case Coroutine other: return other.done;
				case AsyncOperation op: return op.isDone;
				default: return true;
			}
		}

		// Runs the routine up to its next yield; nested IEnumerators run to their end before the outer one resumes.
		internal void Step()
		{
			lastStepFrame = Time.frameCount;
			waitingFor = null;
			while (!done)
			{
				IEnumerator top = stack.Peek();
				bool moved;
				try
				{
					moved = top.MoveNext();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
					Stop();
					return;
				}
				if (!moved)
				{
					stack.Pop();
					if (stack.Count == 0) Stop();
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator nested)
				{
					stack.Push(nested);
					continue;
				}
				waitingFor = y;
				if (y is WaitForSeconds w) waitUntil = Time.time + w.seconds;
				if (y is Coroutine other && other.done) continue;
				return;
			}
		}
	}

	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
}
