/*
 * Stand-in for the Spine runtime (spine-csharp, 2.x-3.4 behaviour): skeleton data holding named
 * animations with a duration and timed events, and the AnimationState that plays them on tracks.
 * An animation fires its events at their times; a non-looping one ends when it reaches its
 * duration. End also fires when a track is cleared or its entry replaced, and inside the End
 * handler GetCurrent still returns the ending entry. Nothing is drawn. The art is missing: the
 * start hands in placeholder data, and an animation the data lacks lasts one second with no events.
 */
using System;
using System.Collections.Generic;

namespace Spine
{
	public class Event
	{
		readonly string m_Name;
		public readonly float Time;

		public Event(string name, float time)
		{
			m_Name = name;
			Time = time;
		}

		public override string ToString() { return m_Name; }
	}

	public class Animation
	{
		readonly string m_Name;
		public float duration;
		internal readonly List<Event> m_Events = new List<Event>();

		public Animation(string name, float duration, params Event[] events)
		{
			m_Name = name;
			this.duration = duration;
			m_Events.AddRange(events);
			m_Events.Sort((a, b) => a.Time.CompareTo(b.Time));
		}

		public string Name { get { return m_Name; } }
	}

	public class SkeletonData
	{
		readonly Dictionary<string, Animation> m_Animations = new Dictionary<string, Animation>();

		public void AddAnimation(Animation animation) { m_Animations[animation.Name] = animation; }

		public Animation FindAnimation(string animationName)
		{
			Animation a;
			return m_Animations.TryGetValue(animationName, out a) ? a : null;
		}
	}

	public class AnimationStateData
	{
		public readonly SkeletonData skeletonData;

		public AnimationStateData(SkeletonData skeletonData) { this.skeletonData = skeletonData; }
	}

	// The attachments each slot shows.
	public class Skeleton
	{
		readonly Dictionary<string, string> m_Attachments = new Dictionary<string, string>();

		public void SetAttachment(string slotName, string attachmentName) { m_Attachments[slotName] = attachmentName; }

		public string GetAttachmentName(string slotName)
		{
			string a;
			return m_Attachments.TryGetValue(slotName, out a) ? a : null;
		}
	}

	public class TrackEntry
	{
		internal readonly Animation m_Animation;
		internal bool m_Loop;
		internal float m_Time;

		internal TrackEntry(Animation animation, bool loop)
		{
			m_Animation = animation;
			m_Loop = loop;
		}

		public Animation Animation { get { return m_Animation; } }
		public override string ToString() { return m_Animation.Name; }
	}

	public class AnimationState
	{
		public delegate void StartEndDelegate(AnimationState state, int trackIndex);
		public delegate void EventDelegate(AnimationState state, int trackIndex, Spine.Event e);

		public event StartEndDelegate End;
		public event EventDelegate Event;

		readonly AnimationStateData m_Data;
		readonly List<TrackEntry> m_Tracks = new List<TrackEntry>();
		float m_TimeScale = 1f;

		public AnimationState(AnimationStateData data) { m_Data = data; }

		public AnimationStateData Data { get { return m_Data; } }
		public float TimeScale { get { return m_TimeScale; } set { m_TimeScale = value; } }

		public TrackEntry GetCurrent(int trackIndex)
		{
			return trackIndex < m_Tracks.Count ? m_Tracks[trackIndex] : null;
		}

		public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
		{
			Animation animation = m_Data.skeletonData.FindAnimation(animationName) ?? new Animation(animationName, 1f);
			TrackEntry entry = new TrackEntry(animation, loop);
			while (m_Tracks.Count <= trackIndex) m_Tracks.Add(null);
			if (m_Tracks[trackIndex] != null) OnEnd(trackIndex);
			m_Tracks[trackIndex] = entry;
			return entry;
		}

		public void ClearTrack(int trackIndex)
		{
			TrackEntry current = GetCurrent(trackIndex);
			if (current == null) return;
			OnEnd(trackIndex);
			if (m_Tracks[trackIndex] == current) m_Tracks[trackIndex] = null;
		}

		public void ClearTracks()
		{
			for (int i = 0, n = m_Tracks.Count; i < n; i++) ClearTrack(i);
		}

		void OnEnd(int trackIndex)
		{
			if (End != null) End(this, trackIndex);
		}

		public void Update(float delta)
		{
			delta *= m_TimeScale;
			TrackEntry[] tracks = m_Tracks.ToArray();
			for (int i = 0; i < tracks.Length; i++)
			{
				TrackEntry entry = tracks[i];
				if (entry == null || GetCurrent(i) != entry) continue;
				float last = entry.m_Time;
				entry.m_Time += delta;
				float duration = entry.m_Animation.duration;
				if (entry.m_Loop && duration > 0f)
				{
					// Events of every loop passed in this step, in order.
					for (float start = (float)Math.Floor(last / duration) * duration; start <= entry.m_Time; start += duration)
						if (!FireEvents(i, entry, last - start, entry.m_Time - start, last == 0f)) break;
				}
				else
				{
					if (!FireEvents(i, entry, last, Math.Min(entry.m_Time, duration), last == 0f)) continue;
					if (entry.m_Time >= duration) ClearTrack(i);
				}
			}
		}

		// Fires the events in (from, to], and those at 0 when the entry starts; false once the
		// entry is gone.
		bool FireEvents(int trackIndex, TrackEntry entry, float from, float to, bool starting)
		{
			foreach (Spine.Event e in entry.m_Animation.m_Events.ToArray())
			{
				if (e.Time > to || (e.Time <= from && !(starting && e.Time == 0f))) continue;
				if (Event != null) Event(this, trackIndex, e);
				if (GetCurrent(trackIndex) != entry) return false;
			}
			return true;
		}
	}
}

namespace Spine.Unity
{
	// The namespace the scripts import; the components themselves are in the global namespace,
	// as in the spine-unity versions the scripts were written for.
	public static class SkeletonExtensions { }
}
