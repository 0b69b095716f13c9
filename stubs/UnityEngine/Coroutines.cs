// Stand-in for UnityEngine's coroutines and yield instructions (Coroutine, WaitForSeconds, WaitForEndOfFrame, WaitForFixedUpdate, AsyncOperation); engine not available here.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float m_Seconds;
		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public sealed class WaitForFixedUpdate : YieldInstruction { }

	public class AsyncOperation : YieldInstruction
	{
		internal int m_DoneFrame;
		// Done after the next frame.
		public AsyncOperation() { m_DoneFrame = Time.frameCount + 1; }
		/// <summary>
		/// Only isDone is offered; Unity's AsyncOperation also reports progress.
		/// </summary>
		public bool isDone { get { return Time.frameCount >= m_DoneFrame; } }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_Owner;
		internal string m_MethodName;
		internal IEnumerator m_Routine;
		internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
		internal object m_Wait;
		internal int m_YieldFrame;
		internal float m_WaitUntil;
		internal bool m_Done, m_Finished;
		internal readonly List<Coroutine> m_Waiters = new List<Coroutine>();
		internal Coroutine() { }
	}

	// Runs the coroutines; FrameRunner calls the phases.
	internal static class CoroutineScheduler
	{
		static readonly List<Coroutine> s_All = new List<Coroutine>();
		internal enum Phase { Fixed, Update, EndOfFrame }

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			var co = new Coroutine { m_Owner = owner, m_MethodName = methodName, m_Routine = routine };
			co.m_Stack.Push(routine);
			s_All.Add(co);
			Advance(co);
			return co;
		}

		// Runs the coroutine until it yields something that makes it wait, finishes or fails.
		static void Advance(Coroutine co)
		{
			while (!co.m_Done)
			{
				IEnumerator top = co.m_Stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e)
				{
					Debug.LogException(e);
					Kill(co);
					return;
				}
				if (co.m_Done) return;
				if (!more)
				{
					co.m_Stack.Pop();
					if (co.m_Stack.Count == 0) { Finish(co); return; }
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator nested) { co.m_Stack.Push(nested); continue; }
				if (y is Coroutine inner)
				{
					if (inner.m_Finished) continue;
					co.m_Wait = inner;
					inner.m_Waiters.Add(co);
					return;
				}
				co.m_Wait = y;
				co.m_YieldFrame = Time.frameCount;
				if (y is WaitForSeconds ws) co.m_WaitUntil = Time.time + ws.m_Seconds;
				return;
			}
		}

		static void Finish(Coroutine co)
		{
			co.m_Done = co.m_Finished = true;
			s_All.Remove(co);
			foreach (Coroutine w in co.m_Waiters.ToArray())
				if (!w.m_Done && w.m_Wait == co) { w.m_Wait = null; Advance(w); }
			co.m_Waiters.Clear();
		}

		static void Kill(Coroutine co)
		{
			co.m_Done = true;
			s_All.Remove(co);
		}

		static bool Ready(Coroutine co, Phase phase)
		{
			object w = co.m_Wait;
			int frame = Time.frameCount;
			switch (phase)
			{
				case Phase.Fixed: return w is WaitForFixedUpdate && co.m_YieldFrame < frame;
				case Phase.EndOfFrame: return w is WaitForEndOfFrame;
			}
			if (w is WaitForFixedUpdate || w is WaitForEndOfFrame || w is Coroutine) return false;
			if (co.m_YieldFrame >= frame) return false;
			if (w is WaitForSeconds) return Time.time >= co.m_WaitUntil - 1e-4f;
			if (w is AsyncOperation op) return op.isDone;
			if (w is WWW www) return www.isDone;
			return true;
		}

		internal static void Run(Phase phase)
		{
			foreach (Coroutine co in s_All.ToArray())
			{
				if (co.m_Done || !Ready(co, phase)) continue;
				co.m_Wait = null;
				Advance(co);
			}
		}

		internal static void Stop(MonoBehaviour owner, string methodName)
		{
			foreach (Coroutine co in s_All.ToArray())
				if (ReferenceEquals(co.m_Owner, owner) && co.m_MethodName != null && co.m_MethodName == methodName) Kill(co);
		}
		internal static void StopAll(MonoBehaviour owner)
		{
			foreach (Coroutine co in s_All.ToArray())
				if (ReferenceEquals(co.m_Owner, owner)) Kill(co);
		}
		internal static void Clear()
		{
			foreach (Coroutine co in s_All) co.m_Done = true;
			s_All.Clear();
		}
	}
}
