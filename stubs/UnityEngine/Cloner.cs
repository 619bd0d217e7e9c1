/*
 * Stand-in for what Unity's Instantiate does: it copies a whole hierarchy with the template's
 * current serialized values, names the copy "X(Clone)", points references inside the copy at the
 * copy, and wakes the copy (Awake, OnEnable) once it is complete. Serialized means what Unity
 * saves: public fields and [SerializeField] ones of serializable types (not delegates, not
 * ArrayList); the engine stand-in's own components keep all their non-[NonSerialized] fields.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Host;

namespace UnityEngine
{
	internal static class Cloner
	{
		static readonly Assembly s_Engine = typeof(Object).Assembly;

		internal static Object Instantiate(Object original, Pose? pose)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = null;
			Engine.Deferred(() =>
			{
				copy = CopyTree(source, map);
				copy.name = source.name + "(Clone)";
				foreach (KeyValuePair<Object, Object> pair in new List<KeyValuePair<Object, Object>>(map))
					if (pair.Key is Component) CopyFields(pair.Key, pair.Value, map);
				Transform t = copy.transform;
				t.m_LocalScale = source.transform.m_LocalScale;
				if (pose.HasValue)
				{
					t.m_LocalPosition = pose.Value.position;
					t.m_LocalRotation = Quaternion.Normalized(pose.Value.rotation);
				}
				else
				{
					t.m_LocalPosition = source.transform.position;
					t.m_LocalRotation = source.transform.rotation;
				}
			});
			return map[original];
		}

		static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
		{
			bool rect = source.transform is RectTransform;
			GameObject copy = rect ? new GameObject(source.name, typeof(RectTransform)) : new GameObject(source.name);
			copy.m_ActiveSelf = source.m_ActiveSelf;
			copy.m_Tag = source.m_Tag;
			copy.layer = source.layer;
			map[source] = copy;
			foreach (Component c in source.m_Components)
			{
				if (c.m_Destroyed) continue;
				Component cc = c is Transform ? copy.transform : (Component)Activator.CreateInstance(c.GetType(), true);
				if (!(c is Transform))
				{
					cc.m_GameObject = copy;
					copy.m_Components.Add(cc);
				}
				map[c] = cc;
			}
			foreach (Transform child in source.transform.m_Children)
			{
				if (child.m_Destroyed) continue;
				GameObject childCopy = CopyTree(child.gameObject, map);
				childCopy.transform.m_Parent = copy.transform;
				copy.transform.m_Children.Add(childCopy.transform);
			}
			return copy;
		}

		static void CopyFields(object from, object to, Dictionary<Object, Object> map)
		{
			bool engine = from.GetType().Assembly == s_Engine;
			for (Type t = from.GetType(); t != null && t != typeof(object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!IsSerialized(f, engine || t.Assembly == s_Engine)) continue;
					f.SetValue(to, CopyValue(f.GetValue(from), f.FieldType, map));
				}
			}
		}

		static bool IsSerialized(FieldInfo f, bool engineType)
		{
			if (f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false)) return false;
			if (f.Name == "m_Name" && f.DeclaringType == typeof(Object)) return false;
			if (!engineType && !f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) return false;
			return Serializable(f.FieldType);
		}

		static bool Serializable(Type t)
		{
			// A field typed object counts as serialized here and is copied, or pointed at the copy
			// when it holds an object from the copied tree; Unity does not save plain object
			// fields, so they stay at their default in its clones.
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(object)) return true;
			if (typeof(Object).IsAssignableFrom(t)) return true;
			if (typeof(Delegate).IsAssignableFrom(t)) return false;
			// Arrays and lists count as serialized whenever their element type does, so jagged
			// arrays, arrays of lists and lists of lists are copied here, unlike Unity, which
			// saves no container nested in another.
			if (t.IsArray) return Serializable(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
			if (t.IsValueType) return t.Namespace == "UnityEngine" || t.IsDefined(typeof(SerializableAttribute), false);
			return t.IsClass && t.IsDefined(typeof(SerializableAttribute), false) && !(typeof(IEnumerable).IsAssignableFrom(t));
		}

		static object CopyValue(object value, Type type, Dictionary<Object, Object> map)
		{
			if (value == null) return null;
			Object obj = value as Object;
			if (obj != null)
			{
				Object mapped;
				return map.TryGetValue(obj, out mapped) ? mapped : value;
			}
			Array array = value as Array;
			if (array != null)
			{
				Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), null, map), i);
				return copy;
			}
			IList list = value as IList;
			if (list != null)
			{
				IList copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list) copy.Add(CopyValue(item, null, map));
				return copy;
			}
			Type vt = value.GetType();
			if (vt.IsClass && vt != typeof(string) && vt.IsDefined(typeof(SerializableAttribute), false))
			{
				object copy = Activator.CreateInstance(vt, true);
				CopyFields(value, copy, map);
				return copy;
			}
			return value;
		}
	}
}
