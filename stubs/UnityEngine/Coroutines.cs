/*
 * Stand-in for Unity's coroutines: StartCoroutine runs to the first yield at once; null (or any
 * plain value) waits one frame, WaitForSeconds waits in scaled time, WaitForEndOfFrame waits for
 * the end of the frame, an AsyncOperation or another Coroutine waits until it is done, and a
 * nested IEnumerator runs inside. A coroutine stops with its object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Host;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float m_Seconds;
		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_Owner;
		internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
		internal object m_Wait;
		internal int m_ResumeFrame;
		internal double m_ResumeAt;
		internal bool m_Done;
	}

	internal static class Coroutines
	{
		static readonly List<Coroutine> s_Running = new List<Coroutine>();
		static bool s_InEndOfFrame;

		internal static void Clear() { s_Running.Clear(); }

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine == null) return null;
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine();
			co.m_Owner = owner;
			co.m_Stack.Push(routine);
			s_Running.Add(co);
			Step(co);
			return co;
		}

		internal static void StopAll(MonoBehaviour owner)
		{
			foreach (Coroutine co in s_Running.ToArray())
				if (ReferenceEquals(co.m_Owner, owner)) Finish(co);
		}

		static void Finish(Coroutine co)
		{
			co.m_Done = true;
			s_Running.Remove(co);
		}

		static void Step(Coroutine co)
		{
			while (!co.m_Done)
			{
				IEnumerator top = co.m_Stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e)
				{
					Finish(co);
					Engine.LogException(e);
					return;
				}
				if (co.m_Done) return;
				if (!more)
				{
					co.m_Stack.Pop();
					if (co.m_Stack.Count == 0) { Finish(co); return; }
					continue;
				}
				object value = top.Current;
				IEnumerator nested = value as IEnumerator;
				if (nested != null)
				{
					co.m_Stack.Push(nested);
					continue;
				}
				co.m_Wait = value;
				co.m_ResumeFrame = Time.frameCount + 1;
				if (value is WaitForEndOfFrame)
					co.m_ResumeFrame = s_InEndOfFrame ? Time.frameCount + 1 : Time.frameCount;
				WaitForSeconds seconds = value as WaitForSeconds;
				if (seconds != null) co.m_ResumeAt = Time.s_Time + seconds.m_Seconds;
				return;
			}
		}

		// Resumes what is due: after Update, or at the end of the frame.
		internal static void Resume(bool endOfFrame)
		{
			s_InEndOfFrame = endOfFrame;
			foreach (Coroutine co in s_Running.ToArray())
			{
				if (co.m_Done) continue;
				if (co.m_Owner.m_Destroyed || !co.m_Owner.gameObject.activeInHierarchy) { Finish(co); continue; }
				if ((co.m_Wait is WaitForEndOfFrame) != endOfFrame || Time.frameCount < co.m_ResumeFrame) continue;
				if (co.m_Wait is WaitForSeconds && Time.s_Time < co.m_ResumeAt) continue;
				AsyncOperation op = co.m_Wait as AsyncOperation;
				if (op != null && !op.isDone) continue;
				Coroutine other = co.m_Wait as Coroutine;
				if (other != null && !other.m_Done) continue;
				Step(co);
			}
			s_InEndOfFrame = false;
		}
	}
}
