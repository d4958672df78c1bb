// Stand-in for the Unity engine (not the real one): coroutines and what they can wait on.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Coroutine
	{
		internal readonly MonoBehaviour owner;
		readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal bool done;
		internal bool stopped;
		object waitFor;
		int yieldFrame;
		double resumeAt;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			stack.Push(routine);
		}

		// Runs the routine (and any IEnumerator it yields, nested) up to its next wait.
		internal void Step()
		{
			try {
				while (stack.Count > 0) {
					if (stopped) {
						return;
					}
					IEnumerator top = stack.Peek();
					if (!top.MoveNext()) {
						stack.Pop();
						continue;
					}
					object yielded = top.Current;
					if (yielded is IEnumerator nested) {
						stack.Push(nested);
						continue;
					}
					waitFor = yielded;
					yieldFrame = Time.frameCount;
					if (yielded is WaitForSeconds wait) {
						resumeAt = Time.now + wait.seconds;
					}
					return;
				}
				done = true;
			} catch (Exception e) {
				stopped = true;
				Runtime.Report(e);
			}
		}

		internal bool Ready(bool endOfFrame)
		{
			if (waitFor is WaitForEndOfFrame) {
				return endOfFrame;
			}
			if (endOfFrame || Time.frameCount <= yieldFrame) {
				return false;
			}
			if (waitFor is WaitForSeconds) {
				return Time.now + 1e-6 >= resumeAt;
			}
			if (waitFor is Coroutine other) {
				return other.done;
			}
			if (waitFor is AsyncOperation operation) {
				return operation.isDone;
			}
			return true;
		}
	}

	public sealed class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public sealed class WaitForEndOfFrame
	{
	}

	public class AsyncOperation
	{
		public bool isDone { get; internal set; }
	}
}
