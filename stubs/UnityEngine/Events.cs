/*
 * Stand-in for UnityEngine.Events.UnityEvent: listeners added from code, and the persistent calls
 * that the Inspector would store (a target object, a method name and an optional argument), which
 * an instantiated copy points at its own objects.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	[Serializable]
	public class PersistentCall
	{
		public Object target;
		public string methodName;
		public object argument;
	}

	[Serializable]
	public class UnityEvent
	{
		public List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();
		[NonSerialized] List<UnityAction> m_Listeners = new List<UnityAction>();

		public void AddListener(UnityAction call) { m_Listeners.Add(call); }

		// The Inspector's wiring: call target.methodName(argument) on Invoke.
		public void AddPersistentListener(Object target, string methodName, object argument = null)
		{
			PersistentCall call = new PersistentCall();
			call.target = target;
			call.methodName = methodName;
			call.argument = argument;
			m_PersistentCalls.Add(call);
		}

		public void Invoke()
		{
			foreach (PersistentCall call in m_PersistentCalls.ToArray())
			{
				if (call.target == null) continue;
				int args = call.argument == null ? 0 : 1;
				MethodInfo m = null;
				foreach (MethodInfo candidate in call.target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public))
					if (candidate.Name == call.methodName && candidate.GetParameters().Length == args) { m = candidate; break; }
				if (m == null)
				{
					Debug.LogError("Missing method " + call.methodName + " on " + call.target);
					continue;
				}
				try { m.Invoke(call.target, args == 0 ? null : new object[] { call.argument }); }
				catch (TargetInvocationException e) { Host.Engine.LogException(e.InnerException ?? e); }
			}
			foreach (UnityAction listener in m_Listeners.ToArray()) listener();
		}
	}
}
