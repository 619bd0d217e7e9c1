/*
 * How the engine stand-in reaches the scripts' message methods (Awake, Start, Update,
 * OnTriggerEnter, ...): by name, public or private, declared anywhere down from MonoBehaviour, as
 * Unity does. An exception in a script is logged and does not stop the caller.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Host;

namespace UnityEngine
{
	internal static class Messages
	{
		static readonly Dictionary<KeyValuePair<Type, string>, MethodInfo> s_Methods = new Dictionary<KeyValuePair<Type, string>, MethodInfo>();

		internal static MethodInfo Find(Type type, string name)
		{
			KeyValuePair<Type, string> key = new KeyValuePair<Type, string>(type, name);
			MethodInfo found;
			if (s_Methods.TryGetValue(key, out found)) return found;
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name == name && m.GetParameters().Length <= 1) { found = m; break; }
				}
				if (found != null) break;
			}
			s_Methods[key] = found;
			return found;
		}

		// Calls the message if the script has it; the argument is passed only to a method that takes one.
		internal static object Call(MonoBehaviour target, string name, object arg = null)
		{
			MethodInfo m = Find(target.GetType(), name);
			if (m == null) return null;
			return Invoke(target, m, arg);
		}

		internal static bool Send(MonoBehaviour target, string name, object arg)
		{
			MethodInfo m = Find(target.GetType(), name);
			if (m == null) return false;
			Invoke(target, m, arg);
			return true;
		}

		static object Invoke(MonoBehaviour target, MethodInfo m, object arg)
		{
			try
			{
				return m.Invoke(target, m.GetParameters().Length == 0 ? null : new object[] { arg });
			}
			catch (TargetInvocationException e)
			{
				Engine.LogException(e.InnerException ?? e);
				return null;
			}
		}
	}
}
