/*
 * Stand-in for UnityEngine.PlayerPrefs: keys kept in a text file under
 * Application.persistentDataPath (one "key<TAB>type<TAB>value" line each), written on every change,
 * so that progress, diamonds and settings survive a restart as on a phone.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
	/// <summary>
	/// Keeps ints and floats in a dictionary that is loaded from a tab-separated file and rewritten
	/// whole on every Set. Unity writes prefs on Save or on quit instead.
	/// </summary>
	public static class PlayerPrefs
	{
		const string FileName = "playerprefs.txt";
		static readonly Dictionary<string, object> s_Values = new Dictionary<string, object>();

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, FileName); } }

		internal static void Load()
		{
			s_Values.Clear();
			if (Application.persistentDataPath == null || !File.Exists(FilePath)) return;
			foreach (string line in File.ReadAllLines(FilePath))
			{
				string[] parts = line.Split('\t');
				if (parts.Length != 3) continue;
				if (parts[1] == "int") s_Values[parts[0]] = int.Parse(parts[2], CultureInfo.InvariantCulture);
				else if (parts[1] == "float") s_Values[parts[0]] = float.Parse(parts[2], CultureInfo.InvariantCulture);
			}
		}

		static void Save()
		{
			if (Application.persistentDataPath == null) return;
			Directory.CreateDirectory(Application.persistentDataPath);
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, object> kv in s_Values)
			{
				string type = kv.Value is int ? "int" : "float";
				lines.Add(kv.Key + "\t" + type + "\t" + Convert.ToString(kv.Value, CultureInfo.InvariantCulture));
			}
			File.WriteAllLines(FilePath, lines);
		}

		public static int GetInt(string key) { return GetInt(key, 0); }

		public static int GetInt(string key, int defaultValue)
		{
			object v;
			return s_Values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			s_Values[key] = value;
			Save();
		}

		public static float GetFloat(string key, float defaultValue)
		{
			object v;
			return s_Values.TryGetValue(key, out v) && v is float ? (float)v : defaultValue;
		}

		public static void SetFloat(string key, float value)
		{
			s_Values[key] = value;
			Save();
		}
	}
}
