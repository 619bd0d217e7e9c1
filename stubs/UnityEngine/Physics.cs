/*
 * Stand-in for UnityEngine's colliders and the trigger part of physics: each frame the enabled
 * colliders of active objects are checked for overlap (spheres, and boxes as their world-aligned
 * bounds), and a pair that starts touching sends OnTriggerEnter to the scripts on both objects. Colliders on one object, or on an object and its parents, do not touch
 * each other; an object with two colliders (the hero's CharacterController and sphere) is told of
 * once. Nothing is pushed; there is no gravity.
 */
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider : Component
	{
		[SerializeField] internal bool m_Enabled = true;

		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }

		// A round collider's center and radius in its own space; other shapes have none.
		internal virtual bool Round(out Vector3 center, out float radius)
		{
			center = Vector3.zero;
			radius = 0f;
			return false;
		}

		// The world shape: a sphere (center, radius) or a box (min, max).
		internal bool IsSphere { get { Vector3 c; float r; return Round(out c, out r); } }
		internal virtual void Bounds(out Vector3 min, out Vector3 max) { min = max = transform.position; }

		internal void Sphere(out Vector3 center, out float radius)
		{
			Round(out center, out radius);
			center = transform.TransformPoint(center);
			Vector3 s = transform.lossyScaleApprox;
			radius *= Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
		}
	}

	public class SphereCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;

		internal override bool Round(out Vector3 c, out float r) { c = center; r = radius; return true; }
	}

	public class CapsuleCollider : Collider { }

	public class CharacterController : Collider
	{
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;

		internal override bool Round(out Vector3 c, out float r) { c = center; r = radius; return true; }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;

		internal override void Bounds(out Vector3 min, out Vector3 max)
		{
			min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
			max = new Vector3(float.MinValue, float.MinValue, float.MinValue);
			for (int i = 0; i < 8; i++)
			{
				Vector3 corner = center + Vector3.Scale(size * 0.5f, new Vector3((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1));
				Vector3 w = transform.TransformPoint(corner);
				min = new Vector3(Math.Min(min.x, w.x), Math.Min(min.y, w.y), Math.Min(min.z, w.z));
				max = new Vector3(Math.Max(max.x, w.x), Math.Max(max.y, w.y), Math.Max(max.z, w.z));
			}
		}
	}

	internal static class Physics
	{
		// Who has already been told that they touch: (receiving object, other object).
		static readonly HashSet<KeyValuePair<GameObject, GameObject>> s_Contacts = new HashSet<KeyValuePair<GameObject, GameObject>>();

		internal static void Clear() { s_Contacts.Clear(); }

		internal static void Step()
		{
			List<Collider> colliders = new List<Collider>();
			foreach (GameObject go in Host.Engine.LiveObjects())
				if (go.activeInHierarchy)
					foreach (Component c in go.m_Components)
						if (c is Collider && ((Collider)c).m_Enabled && !c.m_Destroyed) colliders.Add((Collider)c);

			// Each touching pair, as (receiving collider, other collider), in a fixed order.
			List<KeyValuePair<Collider, Collider>> found = new List<KeyValuePair<Collider, Collider>>();
			for (int i = 0; i < colliders.Count; i++)
				for (int j = i + 1; j < colliders.Count; j++)
				{
					Collider a = colliders[i], b = colliders[j];
					if (Related(a.transform, b.transform) || !Overlap(a, b)) continue;
					found.Add(new KeyValuePair<Collider, Collider>(a, b));
					found.Add(new KeyValuePair<Collider, Collider>(b, a));
				}

			// Told before and still touching, or told now; a pair whose side went off before its
			// turn is not told and may enter later.
			HashSet<KeyValuePair<GameObject, GameObject>> told = new HashSet<KeyValuePair<GameObject, GameObject>>(s_Contacts);
			HashSet<KeyValuePair<GameObject, GameObject>> now = new HashSet<KeyValuePair<GameObject, GameObject>>();
			foreach (KeyValuePair<Collider, Collider> pair in found)
			{
				KeyValuePair<GameObject, GameObject> contact = new KeyValuePair<GameObject, GameObject>(pair.Key.gameObject, pair.Value.gameObject);
				now.Add(contact);
				if (told.Contains(contact) || !Live(pair.Key) || !Live(pair.Value)) continue;
				told.Add(contact);
				Send(contact.Key, "OnTriggerEnter", pair.Value);
			}
			s_Contacts.Clear();
			foreach (KeyValuePair<GameObject, GameObject> contact in now)
				if (told.Contains(contact)) s_Contacts.Add(contact);
		}

		static bool Live(Collider c)
		{
			return c.m_Enabled && !c.m_Destroyed && c.gameObject.activeInHierarchy;
		}

		static void Send(GameObject receiver, string message, Collider other)
		{
			foreach (Component c in receiver.m_Components.ToArray())
				if (c is MonoBehaviour && ((MonoBehaviour)c).m_Enabled && !c.m_Destroyed && receiver.activeInHierarchy)
					Messages.Call((MonoBehaviour)c, message, other);
		}

		static bool Related(Transform a, Transform b)
		{
			for (Transform t = a; t != null; t = t.m_Parent) if (t == b) return true;
			for (Transform t = b; t != null; t = t.m_Parent) if (t == a) return true;
			return false;
		}

		static bool Overlap(Collider a, Collider b)
		{
			if (a.IsSphere && b.IsSphere)
			{
				Vector3 ca, cb; float ra, rb;
				a.Sphere(out ca, out ra);
				b.Sphere(out cb, out rb);
				return (ca - cb).sqrMagnitude <= (ra + rb) * (ra + rb);
			}
			if (a.IsSphere || b.IsSphere)
			{
				Collider sphere = a.IsSphere ? a : b, box = a.IsSphere ? b : a;
				Vector3 c, min, max; float r;
				sphere.Sphere(out c, out r);
				box.Bounds(out min, out max);
				Vector3 nearest = new Vector3(Mathf.Clamp(c.x, min.x, max.x), Mathf.Clamp(c.y, min.y, max.y), Mathf.Clamp(c.z, min.z, max.z));
				return (nearest - c).sqrMagnitude <= r * r;
			}
			Vector3 amin, amax, bmin, bmax;
			a.Bounds(out amin, out amax);
			b.Bounds(out bmin, out bmax);
			return amin.x <= bmax.x && bmin.x <= amax.x && amin.y <= bmax.y && bmin.y <= amax.y && amin.z <= bmax.z && bmin.z <= amax.z;
		}
	}
}
