/*
 * Stand-in for UnityEngine.Input: the touches and keys of the current frame, as the start sets
 * them. A key is "down" only in the frame it was pressed.
 */
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase
	{
		Began,
		Moved,
		Stationary,
		Ended,
		Canceled
	}

	public enum KeyCode
	{
		None = 0,
		Escape = 27,
		A = 97,
		D = 100,
		S = 115,
		W = 119
	}

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Input
	{
		static Touch[] s_Touches = new Touch[0];
		static readonly HashSet<KeyCode> s_Held = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> s_Down = new HashSet<KeyCode>();

		internal static void Reset()
		{
			s_Touches = new Touch[0];
			s_Held.Clear();
			s_Down.Clear();
		}

		public static bool multiTouchEnabled { get; set; }

		public static Touch[] touches { get { return (Touch[])s_Touches.Clone(); } }
		public static int touchCount { get { return s_Touches.Length; } }

		public static bool GetKey(KeyCode key) { return s_Held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return s_Down.Contains(key); }

		// What the start feeds in before a frame.
		public static void SetTouches(params Touch[] frameTouches) { s_Touches = frameTouches; }

		public static void PressKey(KeyCode key)
		{
			if (s_Held.Add(key)) s_Down.Add(key);
		}

		public static void ReleaseKey(KeyCode key) { s_Held.Remove(key); }

		internal static void EndFrame()
		{
			s_Down.Clear();
			s_Touches = new Touch[0];
		}
	}
}
