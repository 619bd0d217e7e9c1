/*
 * Stand-in for UnityEngine's AudioClip and AudioSource. No sound comes out: a source plays its
 * clip for the clip's length (or until stopped, when looping) and reports isPlaying meanwhile.
 */
using System;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		public readonly float length;

		public AudioClip(string name, float length)
		{
			this.name = name;
			this.length = length;
		}
	}

	public class AudioSource : Behaviour, Host.ITickable
	{
		public AudioClip clip;
		public bool loop;
		public bool playOnAwake = true;
		[NonSerialized] bool m_Playing;
		[NonSerialized] bool m_Paused;
		[NonSerialized] float m_Time;

		public bool isPlaying { get { return m_Playing && !m_Paused; } }

		public void Play()
		{
			if (clip == null) return;
			m_Playing = true;
			m_Paused = false;
			m_Time = 0f;
		}

		public void Stop()
		{
			m_Playing = false;
			m_Paused = false;
		}

		public void Pause() { m_Paused = m_Playing; }

		void Host.ITickable.Tick(float deltaTime)
		{
			if (!m_Playing || m_Paused || clip == null) return;
			m_Time += Time.unscaledDeltaTime;
			if (m_Time >= clip.length)
			{
				if (loop) m_Time -= clip.length;
				else m_Playing = false;
			}
		}
	}
}
