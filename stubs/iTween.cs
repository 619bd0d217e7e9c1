/*
 * Stand-in for iTween: each call adds an iTween component to the target that runs one tween over
 * "time" seconds of scaled time after "delay", easing as asked, and removes itself at the end; a
 * new tween of the same kind on an object replaces the running one, and Stop ends them. Hash keys
 * are case-insensitive and numbers may be int, float or double; unknown keys are ignored. Moves
 * work in world space (a "path" is followed point to point), scales on the local scale, rotations
 * on the world Euler angles. Fades tween the colour of the uGUI graphics and sprites of the object
 * and of each child (r, g, b, a, or the alpha given); the From forms jump to the value and tween
 * back. Punches swing around the start and come back to it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class iTween : MonoBehaviour
{
	public enum EaseType
	{
		easeInQuad, easeOutQuad, easeInOutQuad, easeInCubic, easeOutCubic, easeInOutCubic,
		easeInQuart, easeOutQuart, easeInOutQuart, easeInQuint, easeOutQuint, easeInOutQuint,
		easeInSine, easeOutSine, easeInOutSine, easeInExpo, easeOutExpo, easeInOutExpo,
		easeInCirc, easeOutCirc, easeInOutCirc, linear, spring, easeInBounce, easeOutBounce,
		easeInOutBounce, easeInBack, easeOutBack, easeInOutBack, easeInElastic, easeOutElastic,
		easeInOutElastic, punch
	}

	enum Kind { Move, Scale, Rotate, Color, PunchScale, PunchPosition }

	[NonSerialized] Kind m_Kind;
	[NonSerialized] Hashtable m_Args;
	[NonSerialized] bool m_From;
	[NonSerialized] bool m_Add;
	[NonSerialized] float m_Time;
	[NonSerialized] float m_Delay;
	[NonSerialized] float m_Elapsed;
	[NonSerialized] EaseType m_Ease = EaseType.easeOutExpo;
	[NonSerialized] bool m_Running;
	[NonSerialized] bool m_Stopped;
	[NonSerialized] Vector3 m_Start;
	[NonSerialized] Vector3 m_End;
	[NonSerialized] Vector3[] m_Path;
	[NonSerialized] List<KeyValuePair<Color, Color>> m_Colors;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable h = new Hashtable();
		if (args.Length % 2 != 0)
		{
			// An odd argument count gives an empty table in this stub, so the tween still runs
			// with its default time and ease. iTween's Hash returns null in that case.
			Debug.LogError("Tween Error: Hash requires an even number of arguments!");
			return h;
		}
		for (int i = 0; i < args.Length; i += 2) h[args[i].ToString().ToLowerInvariant()] = args[i + 1];
		return h;
	}

	static Hashtable Lower(Hashtable args)
	{
		Hashtable h = new Hashtable();
		foreach (DictionaryEntry e in args) h[e.Key.ToString().ToLowerInvariant()] = e.Value;
		return h;
	}

	public static void MoveTo(GameObject target, Vector3 position, float time) { MoveTo(target, Hash("position", position, "time", time)); }
	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, Kind.Move, args, false, false); }
	public static void MoveFrom(GameObject target, Hashtable args) { Launch(target, Kind.Move, args, true, false); }
	public static void MoveAdd(GameObject target, Vector3 amount, float time) { Launch(target, Kind.Move, Hash("amount", amount, "time", time), false, true); }
	public static void ScaleTo(GameObject target, Vector3 scale, float time) { ScaleTo(target, Hash("scale", scale, "time", time)); }
	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, Kind.Scale, args, false, false); }
	public static void ScaleFrom(GameObject target, Vector3 scale, float time) { ScaleFrom(target, Hash("scale", scale, "time", time)); }
	public static void ScaleFrom(GameObject target, Hashtable args) { Launch(target, Kind.Scale, args, true, false); }
	public static void RotateTo(GameObject target, Vector3 rotation, float time) { RotateTo(target, Hash("rotation", rotation, "time", time)); }
	public static void RotateTo(GameObject target, Hashtable args) { Launch(target, Kind.Rotate, args, false, false); }
	public static void RotateAdd(GameObject target, Hashtable args) { Launch(target, Kind.Rotate, args, false, true); }
	public static void FadeTo(GameObject target, float alpha, float time) { FadeTo(target, Hash("alpha", alpha, "time", time)); }
	public static void FadeTo(GameObject target, Hashtable args) { Fade(target, Lower(args), false); }
	public static void FadeFrom(GameObject target, float alpha, float time) { FadeFrom(target, Hash("alpha", alpha, "time", time)); }
	public static void FadeFrom(GameObject target, Hashtable args) { Fade(target, Lower(args), true); }
	public static void PunchScale(GameObject target, Vector3 amount, float time) { PunchScale(target, Hash("amount", amount, "time", time)); }
	public static void PunchScale(GameObject target, Hashtable args) { Launch(target, Kind.PunchScale, args, false, false); }
	public static void PunchPosition(GameObject target, Hashtable args) { Launch(target, Kind.PunchPosition, args, false, false); }

	public static void Stop(GameObject target) { Stop(target, false); }

	public static void Stop(GameObject target, bool includechildren)
	{
		if (target == null) return;
		foreach (iTween t in Tweens(target)) t.Dispose();
		if (includechildren)
			foreach (Transform child in target.transform) Stop(child.gameObject, true);
	}

	static List<iTween> Tweens(GameObject target)
	{
		List<iTween> found = new List<iTween>();
		foreach (Component c in target.m_Components.ToArray())
			if (c is iTween) found.Add((iTween)c);
		return found;
	}

	static void Fade(GameObject target, Hashtable args, bool from)
	{
		Launch(target, Kind.Color, args, from, false);
		if (!args.ContainsKey("includechildren") || Convert.ToBoolean(args["includechildren"]))
			foreach (Transform child in target.transform) Fade(child.gameObject, args, from);
	}

	static void Launch(GameObject target, Kind kind, Hashtable args, bool from, bool add)
	{
		if (target == null) return;
		foreach (iTween running in Tweens(target))
			if (running.m_Kind == kind && !running.m_Stopped) running.Dispose();
		iTween t = target.AddComponent<iTween>();
		t.m_Kind = kind;
		t.m_Args = Lower(args);
		t.m_From = from;
		t.m_Add = add;
		t.m_Time = t.Number("time", 1f);
		t.m_Delay = t.Number("delay", 0f);
		if (t.m_Args.ContainsKey("easetype"))
		{
			object e = t.m_Args["easetype"];
			t.m_Ease = e is EaseType ? (EaseType)e : (EaseType)Enum.Parse(typeof(EaseType), e.ToString(), true);
		}
		if (kind == Kind.PunchScale || kind == Kind.PunchPosition) t.m_Ease = EaseType.punch;
	}

	void Dispose()
	{
		m_Stopped = true;
		Destroy(this);
	}

	float Number(string key, float fallback)
	{
		return m_Args.ContainsKey(key) ? Convert.ToSingle(m_Args[key]) : fallback;
	}

	// The target value: the whole vector if given, else the current value with the named axes
	// replaced (or, for the Add forms, moved by them).
	Vector3 Target(Vector3 current, string vectorKey)
	{
		if (m_Args.ContainsKey(vectorKey)) return (Vector3)m_Args[vectorKey];
		if (m_Args.ContainsKey("amount")) return m_Add || m_Kind == Kind.PunchScale || m_Kind == Kind.PunchPosition ? current + (Vector3)m_Args["amount"] : (Vector3)m_Args["amount"];
		Vector3 v = m_Add ? Vector3.zero : current;
		if (m_Args.ContainsKey("x")) v.x = Number("x", 0f);
		if (m_Args.ContainsKey("y")) v.y = Number("y", 0f);
		if (m_Args.ContainsKey("z")) v.z = Number("z", 0f);
		return m_Add ? current + v : v;
	}

	void Begin()
	{
		m_Running = true;
		switch (m_Kind)
		{
			case Kind.Move:
			case Kind.PunchPosition:
				// Moves always use world position in this stub; the "islocal" key, which iTween
				// honours, is never read.
				m_Start = transform.position;
				m_End = Target(m_Start, "position");
				if (m_Args.ContainsKey("path"))
				{
					m_Path = (Vector3[])m_Args["path"];
					m_End = m_Path[m_Path.Length - 1];
				}
				break;
			case Kind.Scale:
			case Kind.PunchScale:
				m_Start = transform.localScale;
				m_End = Target(m_Start, "scale");
				break;
			case Kind.Rotate:
				m_Start = transform.eulerAngles;
				m_End = Target(m_Start, "rotation");
				if (!m_Add)
					for (int i = 0; i < 3; i++) m_End[i] = m_Start[i] + Mathf.DeltaAngle(m_Start[i], m_End[i]);
				break;
			case Kind.Color:
				m_Colors = new List<KeyValuePair<Color, Color>>();
				foreach (Color c in ReadColors())
				{
					Color other = c;
					if (m_Args.ContainsKey("r")) other.r = Number("r", 0f);
					if (m_Args.ContainsKey("g")) other.g = Number("g", 0f);
					if (m_Args.ContainsKey("b")) other.b = Number("b", 0f);
					if (m_Args.ContainsKey("a")) other.a = Number("a", 0f);
					if (m_Args.ContainsKey("alpha")) other.a = Number("alpha", 0f);
					m_Colors.Add(m_From ? new KeyValuePair<Color, Color>(other, c) : new KeyValuePair<Color, Color>(c, other));
				}
				break;
		}
		if (m_From && m_Kind != Kind.Color)
		{
			Vector3 swap = m_Start;
			m_Start = m_End;
			m_End = swap;
		}
		Apply(0f);
	}

	List<Color> ReadColors()
	{
		List<Color> colors = new List<Color>();
		foreach (Component c in gameObject.m_Components.ToArray())
		{
			if (c is Graphic) colors.Add(((Graphic)c).color);
			else if (c is SpriteRenderer) colors.Add(((SpriteRenderer)c).color);
		}
		return colors;
	}

	void Apply(float t)
	{
		float f = Evaluate(m_Ease, t);
		switch (m_Kind)
		{
			case Kind.Move:
				transform.position = m_Path != null ? OnPath(f) : Vector3.LerpUnclamped(m_Start, m_End, f);
				break;
			case Kind.Scale:
				transform.localScale = Vector3.LerpUnclamped(m_Start, m_End, f);
				break;
			case Kind.Rotate:
				transform.eulerAngles = Vector3.LerpUnclamped(m_Start, m_End, f);
				break;
			case Kind.PunchScale:
				transform.localScale = m_Start + (m_End - m_Start) * f;
				break;
			case Kind.PunchPosition:
				transform.position = m_Start + (m_End - m_Start) * f;
				break;
			case Kind.Color:
				int i = 0;
				foreach (Component c in gameObject.m_Components.ToArray())
				{
					if (!(c is Graphic) && !(c is SpriteRenderer)) continue;
					if (i >= m_Colors.Count) break;
					KeyValuePair<Color, Color> pair = m_Colors[i++];
					Color col = new Color(
						pair.Key.r + (pair.Value.r - pair.Key.r) * f, pair.Key.g + (pair.Value.g - pair.Key.g) * f,
						pair.Key.b + (pair.Value.b - pair.Key.b) * f, pair.Key.a + (pair.Value.a - pair.Key.a) * f);
					if (c is Graphic) ((Graphic)c).color = col;
					else ((SpriteRenderer)c).color = col;
				}
				break;
		}
	}

	Vector3 OnPath(float f)
	{
		float total = 0f;
		for (int i = 1; i < m_Path.Length; i++) total += Vector3.Distance(m_Path[i - 1], m_Path[i]);
		float along = f * total;
		for (int i = 1; i < m_Path.Length; i++)
		{
			float d = Vector3.Distance(m_Path[i - 1], m_Path[i]);
			if (along <= d || i == m_Path.Length - 1)
				return Vector3.LerpUnclamped(m_Path[i - 1], m_Path[i], d > 0f ? along / d : 1f);
			along -= d;
		}
		return m_Path[m_Path.Length - 1];
	}

	void Update()
	{
		if (m_Stopped) return;
		if (!m_Running)
		{
			m_Delay -= Time.deltaTime;
			if (m_Delay > 0f) return;
			Begin();
		}
		m_Elapsed += Time.deltaTime;
		if (m_Elapsed >= m_Time)
		{
			Apply(1f);
			// Nothing is called when a tween ends in this stub. Keys such as "oncomplete",
			// "onstart" and "looptype", which iTween acts on, are read nowhere here, so the tween
			// runs once and is removed.
			Dispose();
			return;
		}
		Apply(m_Elapsed / m_Time);
	}

	static float Evaluate(EaseType ease, float t)
	{
		const float s = 1.70158f * 1.525f;
		switch (ease)
		{
			case EaseType.linear: return t;
			case EaseType.easeInQuad: return t * t;
			case EaseType.easeOutQuad: return -t * (t - 2f);
			case EaseType.easeInOutQuad: return t < 0.5f ? 2f * t * t : -2f * t * t + 4f * t - 1f;
			case EaseType.easeOutCubic: t -= 1f; return t * t * t + 1f;
			case EaseType.easeInQuart: return t * t * t * t;
			case EaseType.easeOutQuart: t -= 1f; return 1f - t * t * t * t;
			case EaseType.easeInSine: return 1f - (float)Math.Cos(t * Math.PI / 2);
			case EaseType.easeOutSine: return (float)Math.Sin(t * Math.PI / 2);
			case EaseType.easeInCirc: return 1f - (float)Math.Sqrt(1f - t * t);
			case EaseType.easeOutCirc: t -= 1f; return (float)Math.Sqrt(1f - t * t);
			case EaseType.easeInOutBack:
				t *= 2f;
				if (t < 1f) return 0.5f * (t * t * ((s + 1f) * t - s));
				t -= 2f;
				return 0.5f * (t * t * ((s + 1f) * t + s) + 2f);
			case EaseType.easeInOutElastic:
				if (t <= 0f || t >= 1f) return t;
				t = t * 2f - 1f;
				const float p = 0.45f;
				float e = (float)Math.Sin((t - p / 4f) * 2 * Math.PI / p);
				return t < 0f ? -0.5f * (float)Math.Pow(2, 10 * t) * e : (float)Math.Pow(2, -10 * t) * e * 0.5f + 1f;
			case EaseType.punch:
				if (t <= 0f || t >= 1f) return 0f;
				return (float)(Math.Pow(2, -10 * t) * Math.Sin(t * 2 * Math.PI / 0.3));
			// easeInCubic, spring, the bounce curves and every other name without a case above
			// fall through to easeOutExpo in this stub, whereas iTween gives each name its own
			// curve.
			default:
				// iTween's default curve, easeOutExpo; the game names no other.
				return t >= 1f ? 1f : 1f - (float)Math.Pow(2, -10 * t);
		}
	}
}
