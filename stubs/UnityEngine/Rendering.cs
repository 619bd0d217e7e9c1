/*
 * Stand-in for UnityEngine's renderers, camera, canvas, sprites, textures, text meshes and the
 * legacy Animation component. Nothing is drawn: they hold the values the scripts set, and an
 * Animation plays named placeholder clips of a set length.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	/// <summary>
	/// Holds the values the scripts set on renderers, camera, canvas, sprites, text and animations,
	/// and draws nothing. Of these types, Animation alone changes over time: the engine's Tick ends
	/// a clip that does not loop once its length has passed.
	/// </summary>
	public class Renderer : Component
	{
		[SerializeField] internal bool m_Enabled = true;
		public int sortingOrder;

		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
	}

	public class MeshRenderer : Renderer { }

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class Sprite : Object
	{
		public Sprite(string name) { this.name = name; }
	}

	public class Texture2D : Object
	{
		public readonly int width;
		public readonly int height;

		public Texture2D(int width, int height) { this.width = width; this.height = height; }

		// A blank (transparent) image, encoded as a real PNG.
		public byte[] EncodeToPNG()
		{
			// Unity encodes the texture's own pixels. Here every row is a zero filter byte
			// followed by zero RGBA bytes, whatever the texture holds.
			MemoryStream png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
			byte[] header = new byte[13];
			WriteInt(header, 0, width);
			WriteInt(header, 4, height);
			header[8] = 8;
			header[9] = 6;
			Chunk(png, "IHDR", header);
			MemoryStream raw = new MemoryStream();
			using (ZLibStream z = new ZLibStream(raw, CompressionLevel.Optimal, true))
			{
				byte[] row = new byte[1 + width * 4];
				for (int y = 0; y < height; y++) z.Write(row, 0, row.Length);
			}
			Chunk(png, "IDAT", raw.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static void WriteInt(byte[] b, int at, int v)
		{
			b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v;
		}

		static void Chunk(Stream s, string type, byte[] data)
		{
			byte[] len = new byte[4];
			WriteInt(len, 0, data.Length);
			s.Write(len, 0, 4);
			byte[] body = new byte[4 + data.Length];
			for (int i = 0; i < 4; i++) body[i] = (byte)type[i];
			Array.Copy(data, 0, body, 4, data.Length);
			s.Write(body, 0, body.Length);
			byte[] crc = new byte[4];
			WriteInt(crc, 0, (int)Crc32(body));
			s.Write(crc, 0, 4);
		}

		static uint Crc32(byte[] data)
		{
			uint c = 0xFFFFFFFF;
			foreach (byte b in data)
			{
				c ^= b;
				for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320 ^ (c >> 1) : c >> 1;
			}
			return ~c;
		}
	}

	public class TextMesh : Component
	{
		public string text = string.Empty;
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = 540f;

		// The first enabled camera tagged MainCamera.
		public static Camera main
		{
			get
			{
				foreach (GameObject go in Host.Engine.LiveObjects())
				{
					if (go.tag != "MainCamera" || !go.activeInHierarchy) continue;
					Camera c = go.GetComponent<Camera>();
					if (c != null && c.enabled) return c;
				}
				return null;
			}
		}
	}

	public class Canvas : Behaviour
	{
		public Camera worldCamera;
	}

	public enum WrapMode
	{
		Default = 0,
		Once = 1,
		Loop = 2,
		PingPong = 4,
		ClampForever = 8
	}

	// A named placeholder clip: it has a length and changes nothing.
	[Serializable]
	public class AnimationClip
	{
		public string name;
		public float length;

		AnimationClip() { }
		public AnimationClip(string name, float length) { this.name = name; this.length = length; }
	}

	public class Animation : Behaviour, Host.ITickable
	{
		public List<AnimationClip> clips = new List<AnimationClip>();
		public WrapMode wrapMode = WrapMode.Once;
		[NonSerialized] AnimationClip m_Playing;
		[NonSerialized] float m_Time;

		public bool isPlaying { get { return m_Playing != null; } }

		public bool Play(string animation)
		{
			AnimationClip clip = clips.Find(c => c.name == animation);
			if (clip == null)
			{
				Debug.Log("The AnimationClip '" + animation + "' used by the Animation component '" + name + "' could not be found.");
				return false;
			}
			m_Playing = clip;
			m_Time = 0f;
			return true;
		}

		public void Stop() { m_Playing = null; }

		void Host.ITickable.Tick(float deltaTime)
		{
			if (m_Playing == null) return;
			m_Time += deltaTime;
			if (m_Time >= m_Playing.length && wrapMode != WrapMode.Loop && wrapMode != WrapMode.PingPong && wrapMode != WrapMode.ClampForever)
				m_Playing = null;
		}
	}
}
