// Stands in for the engine's coroutines and yield instructions: stepped each frame after Update by the EngineHost.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction { }
	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object wait;
		internal float until;
		internal int frame;
		internal bool done, late;

		internal Coroutine() { }

		// null and the rest resume next frame after Update, WaitForSeconds on scaled time, WaitForEndOfFrame at this frame's end.
		internal bool Ready(bool end)
		{
			bool later = frame < Time.frameCount;
			if (wait is WaitForEndOfFrame) return end && (later || !late);
			if (end || !later) return false;
			return wait is WaitForSeconds ? Time.time >= until : !(wait is Coroutine c) || c.done;
		}

		internal void Step()
		{
			while (stack.Count > 0)
			{
				IEnumerator e = stack.Peek();
				bool more;
				try { more = e.MoveNext(); }
				catch (Exception x) { EngineHost.LogException(x); done = true; return; }
				if (done) return;
				if (!more) { stack.Pop(); continue; }
				if (e.Current is IEnumerator inner) { stack.Push(inner); continue; }
				wait = e.Current;
				frame = Time.frameCount;
				late = EngineHost.late;
				if (wait is WaitForSeconds w) until = Time.time + w.seconds;
				return;
			}
			done = true;
		}
	}
}
