/*
 * Stand-in for UnityEngine's Time, Random, Input, Screen, Application, Debug and Resources. Time
 * advances only when the engine runs a frame; Random draws from one seeded generator so that a run
 * can be repeated; Input holds what the start sets for the current frame; the platform is Android,
 * the game's target, and the system language comes from the machine's locale (LANG).
 */
using System;
using System.Collections.Generic;
using UnityEngine.Host;

namespace UnityEngine
{
	public static class Time
	{
		internal static double s_Time;
		internal static double s_Realtime;
		static float s_DeltaTime;
		static float s_UnscaledDeltaTime;
		static int s_FrameCount;
		static float s_TimeScale = 1f;

		internal static void Reset()
		{
			s_Time = s_Realtime = 0;
			s_DeltaTime = s_UnscaledDeltaTime = 0f;
			s_FrameCount = 0;
			s_TimeScale = 1f;
		}

		internal static void Advance(float unscaled)
		{
			s_FrameCount++;
			s_UnscaledDeltaTime = unscaled;
			s_DeltaTime = unscaled * s_TimeScale;
			s_Time += s_DeltaTime;
			s_Realtime += unscaled;
		}

		public static float deltaTime { get { return s_DeltaTime; } }
		public static float unscaledDeltaTime { get { return s_UnscaledDeltaTime; } }
		public static float time { get { return (float)s_Time; } }
		public static float realtimeSinceStartup { get { return (float)s_Realtime; } }
		public static int frameCount { get { return s_FrameCount; } }

		public static float timeScale
		{
			get { return s_TimeScale; }
			set
			{
				if (value < 0f || float.IsNaN(value)) { Debug.LogError("Time.timeScale is out of range."); return; }
				s_TimeScale = value;
			}
		}
	}

	public static class Random
	{
		static System.Random s_Random = new System.Random(0);

		internal static void Reset(int seed) { s_Random = new System.Random(seed); }

		// The int form never returns max; the float form may return either bound.
		public static int Range(int min, int max)
		{
			if (max <= min) return min;
			return min + s_Random.Next(max - min);
		}

		public static float Range(float min, float max)
		{
			return min + (float)s_Random.NextDouble() * (max - min);
		}
	}

	public static class Screen
	{
		public static int width { get { return 1080; } }
		public static int height { get { return 1920; } }
	}

	public enum RuntimePlatform
	{
		OSXEditor = 0,
		WindowsPlayer = 2,
		WindowsEditor = 7,
		IPhonePlayer = 8,
		Android = 11,
		LinuxPlayer = 13
	}

	public enum SystemLanguage
	{
		Chinese = 6,
		English = 10,
		ChineseSimplified = 40,
		ChineseTraditional = 41,
		Unknown = 42
	}

	public static class Application
	{
		static string s_DataPath;

		internal static void Reset(string persistentDataPath) { s_DataPath = persistentDataPath; }

		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static int targetFrameRate { get; set; }
		public static string persistentDataPath { get { return s_DataPath; } }

		// Read from the locale the way a phone reports it: zh_CN is simplified Chinese, zh_TW and
		// zh_HK are traditional Chinese, anything else is English.
		public static SystemLanguage systemLanguage
		{
			get
			{
				string lang = Environment.GetEnvironmentVariable("LC_ALL");
				if (string.IsNullOrEmpty(lang)) lang = Environment.GetEnvironmentVariable("LANG") ?? string.Empty;
				lang = lang.Split('.')[0].Replace('-', '_');
				if (lang.Equals("zh_CN", StringComparison.OrdinalIgnoreCase)) return SystemLanguage.ChineseSimplified;
				if (lang.Equals("zh_TW", StringComparison.OrdinalIgnoreCase) || lang.Equals("zh_HK", StringComparison.OrdinalIgnoreCase))
					return SystemLanguage.ChineseTraditional;
				return SystemLanguage.English;
			}
		}

		public static void Quit() { Engine.QuitRequested = true; }

		public static void LoadLevel(int index) { SceneManagement.SceneManager.LoadScene(index); }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.Error.WriteLine(message); }
		public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
		public static void LogException(Exception exception) { Console.Error.WriteLine("Exception: " + exception); }
	}

	// Holds the blank placeholder assets that the start registers under the paths the scripts load.
	public static class Resources
	{
		static readonly Dictionary<string, Object> s_Assets = new Dictionary<string, Object>();

		internal static void Clear() { s_Assets.Clear(); }

		public static void Register(string path, Object asset) { s_Assets[path] = asset; }

		public static Object Load(string path)
		{
			Object asset;
			return s_Assets.TryGetValue(path, out asset) ? asset : null;
		}

		public static AsyncOperation UnloadUnusedAssets()
		{
			GC.Collect();
			AsyncOperation op = new AsyncOperation();
			op.isDone = true;
			return op;
		}
	}
}
