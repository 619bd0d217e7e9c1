/*
 * Test helper: a fresh launch of the game in this process, as a new run of the program would be:
 * the game's static state back to its initial values, its own data folder, and the host's
 * Session started at Title. Dispose deletes the folder unless it is kept for a relaunch.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using Host;
using UnityEngine;
using UnityEngine.Host;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
	public sealed class GameRun : IDisposable
	{
		public readonly string DataPath;
		public Session Session { get; private set; }
		bool m_Keep;

		public GameRun(string dataPath = null)
		{
			DataPath = dataPath ?? Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
			Launch();
		}

		// Starts the program again on the same data, as a second launch on the phone.
		public void Launch()
		{
			ResetStatics();
			Session = new Session(DataPath);
			Session.Frame();
		}

		public GameRun Keep()
		{
			m_Keep = true;
			return this;
		}

		public void Wait(float seconds) { Session.Wait(seconds); }

		// Through the intro, until the start screen has moved in.
		public GameRun ToStartScreen()
		{
			Wait(8.5f);
			return this;
		}

		// Runs frames until the condition holds (false if it never does within the time);
		// eachFrame runs before every frame.
		public bool Until(Func<bool> condition, float seconds, Action eachFrame = null)
		{
			for (int n = (int)(seconds / Engine.FrameTime); n > 0; n--)
			{
				if (condition()) return true;
				if (eachFrame != null) eachFrame();
				Session.Frame();
			}
			return condition();
		}

		public static GameMaster Master { get { return GameMaster.instance; } }
		public static GameObject Hero { get { return GameMaster.instance.m_CurrentPlayer; } }
		public static GameObject[] Enemies { get { return GameObject.FindGameObjectsWithTag("Enemy"); } }

		// Holds every enemy on the field where it stands, as the game's own pause does.
		public static void HoldEnemies()
		{
			foreach (GameObject e in Enemies)
			{
				if (e.GetComponent<UnityEngine.AI.NavMeshAgent>().enabled) e.GetComponent<enmeyControl>().SetPauseGame(true);
			}
		}

		// A hole the trap maker made, once it can swallow.
		public static GameObject ArmedHole()
		{
			foreach (GameObject hole in GameObject.FindGameObjectsWithTag("Trap"))
				if (hole.GetComponent<SphereCollider>().enabled) return hole;
			return null;
		}

		// Starts a round at the given level, with that level unlocked.
		public GameRun StartAt(int level)
		{
			Prefs("Game_Level_Max", level, "Game_Level", level).ToStartScreen();
			Tap("Button_Start");
			return this;
		}

		// Waits, holding the enemies, for the trap maker's trap of that name.
		public GameObject WaitForTrap(string name, float seconds = 6f)
		{
			Assert.True(Until(() => GameObject.Find(name + "(Clone)") != null, seconds, HoldEnemies), "no " + name);
			return GameObject.Find(name + "(Clone)");
		}

		// An enemy walks onto an armed hole, away from the others.
		public static void Swallow(GameObject enemy)
		{
			enemy.transform.position = new Vector3(200f, 70f, -150f);
			ArmedHole().transform.position = enemy.transform.position;
		}

		// Sets saved data before MainGame loads, as a phone that has played before holds it.
		public GameRun Prefs(params object[] keysAndValues)
		{
			for (int i = 0; i < keysAndValues.Length; i += 2)
				PlayerPrefs.SetInt((string)keysAndValues[i], (int)keysAndValues[i + 1]);
			return this;
		}

		// Whether AudioManager's music source number index is playing.
		public static bool MusicPlays(int index)
		{
			AudioSource[] musics = (AudioSource[])typeof(AudioManager).GetField("m_Musics", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(AudioManager.GetInstance());
			return musics[index].isPlaying;
		}

		public void Tap(string path) { Session.Tap(Object(path)); }

		public static GameObject Object(string path)
		{
			GameObject go = Session.Find(path);
			Assert.True(go != null, "no active object at " + path);
			return go;
		}

		public static bool Shows(string path) { return Session.Find(path) != null; }

		public string Show() { return Session.Show(); }

		public void AssertNoErrors()
		{
			Assert.True(Engine.Exceptions.Count == 0, "the game threw: " + (Engine.Exceptions.Count > 0 ? Engine.Exceptions[0].ToString() : ""));
		}

		// The game's static fields as their initializers left them, taken before any game code ran.
		static Dictionary<FieldInfo, object> s_Initial;

		// Every static field of the game back to its initial value (empty collections made anew),
		// as in a new process.
		static void ResetStatics()
		{
			if (s_Initial == null)
			{
				s_Initial = new Dictionary<FieldInfo, object>();
				List<Type> types = new List<Type>(typeof(GameMaster).Assembly.GetTypes());
				types.Add(typeof(Glb<Aux_UnityAndroid>));
				foreach (Type t in types)
				{
					if (t.IsGenericTypeDefinition) continue;
					RuntimeHelpers.RunClassConstructor(t.TypeHandle);
					foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (!f.IsLiteral && !f.IsInitOnly) s_Initial[f] = f.GetValue(null);
				}
			}
			foreach (KeyValuePair<FieldInfo, object> field in s_Initial)
			{
				object v = field.Value;
				if (v is Array) v = ((Array)v).Clone();
				else if (v is ICollection) v = Activator.CreateInstance(v.GetType());
				field.Key.SetValue(null, v);
			}
		}

		public void Dispose()
		{
			if (!m_Keep && Directory.Exists(DataPath)) Directory.Delete(DataPath, true);
		}
	}
}
