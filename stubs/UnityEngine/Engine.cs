/*
 * The part of the Unity engine stand-in that runs the game: it keeps the live objects, builds
 * scenes through the builders the start registers, and runs one frame at a time in Unity's order
 * (Start, physics triggers, Update, engine components, coroutines, Start of what woke since,
 * LateUpdate, end of frame, destruction, scene loads). Exceptions thrown by scripts are logged and the frame goes on, as in
 * Unity. There is no rendering.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine.Host
{
	// Engine components that advance with the frame (NavMeshAgent, Animation, AudioSource).
	internal interface ITickable
	{
		void Tick(float deltaTime);
	}

	public static class Engine
	{
		public const float FrameTime = 1f / 45f;

		static readonly List<GameObject> s_Objects = new List<GameObject>();
		static readonly List<Object> s_ToDestroy = new List<Object>();
		static readonly List<KeyValuePair<string, Action>> s_Scenes = new List<KeyValuePair<string, Action>>();
		static readonly List<NativeMessage> s_Messages = new List<NativeMessage>();
		static List<GameObject> s_Deferred;
		static bool s_BuildingAssets;
		static int s_LoadRequest = -1;
		static AsyncOperation s_LoadOperation;

		public static readonly List<Exception> Exceptions = new List<Exception>();
		public static string ActiveScene { get; private set; }
		public static bool QuitRequested { get; internal set; }

		struct NativeMessage
		{
			public double due;
			public string objectName;
			public string method;
			public string argument;
		}

		// Starts a fresh engine: no objects, no scenes, time at zero, the seeded random generator.
		public static void Reset(int seed, string persistentDataPath)
		{
			foreach (GameObject go in s_Objects) go.m_Destroyed = true;
			s_Objects.Clear();
			s_ToDestroy.Clear();
			s_Scenes.Clear();
			s_Messages.Clear();
			s_Deferred = null;
			s_BuildingAssets = false;
			s_LoadRequest = -1;
			s_LoadOperation = null;
			Exceptions.Clear();
			ActiveScene = null;
			QuitRequested = false;
			Coroutines.Clear();
			Physics.Clear();
			Time.Reset();
			Input.Reset();
			Random.Reset(seed);
			Application.Reset(persistentDataPath);
			PlayerPrefs.Load();
			Resources.Clear();
			AndroidActivity.Reset();
		}

		internal static IEnumerable<GameObject> LiveObjects() { return s_Objects.ToArray(); }

		// The live objects, in the order they were created.
		public static GameObject[] Objects() { return s_Objects.ToArray(); }

		internal static void Register(GameObject go)
		{
			if (s_BuildingAssets)
			{
				go.m_IsAsset = true;
				return;
			}
			s_Objects.Add(go);
			if (s_Deferred != null) s_Deferred.Add(go);
		}

		// Objects created inside build are prefab templates: never updated, found or woken.
		public static T Asset<T>(Func<T> build)
		{
			bool outer = s_BuildingAssets;
			s_BuildingAssets = true;
			try { return build(); }
			finally { s_BuildingAssets = outer; }
		}

		// Objects created inside build wake (Awake, OnEnable) only once build has finished, so
		// that their hierarchy and fields are complete, as when Unity loads a scene.
		internal static void Deferred(Action build)
		{
			List<GameObject> outer = s_Deferred;
			List<GameObject> mine = new List<GameObject>();
			s_Deferred = mine;
			try { build(); }
			finally { s_Deferred = outer; }
			foreach (GameObject go in mine)
			{
				if (go.m_Destroyed || !go.activeInHierarchy) continue;
				foreach (Component c in go.m_Components.ToArray())
					Wake(c);
			}
		}

		static bool IsDeferred(GameObject go) { return s_Deferred != null && s_Deferred.Contains(go); }

		internal static Component AddComponent(GameObject go, Type type)
		{
			if (typeof(Transform).IsAssignableFrom(type)) return go.transform;
			Component c = (Component)Activator.CreateInstance(type, true);
			c.m_GameObject = go;
			go.m_Components.Add(c);
			if (!go.m_IsAsset && !IsDeferred(go) && go.activeInHierarchy) Wake(c);
			return c;
		}

		// Awake once, then OnEnable when enabled.
		static void Wake(Component c)
		{
			if (c.m_Destroyed) return;
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null) return;
			if (!mb.m_Awoken)
			{
				mb.m_Awoken = true;
				Messages.Call(mb, "Awake");
			}
			if (mb.m_Enabled && !mb.m_Destroyed && mb.gameObject.activeInHierarchy)
				Messages.Call(mb, "OnEnable");
		}

		internal static void SetEnabled(Behaviour b, bool value)
		{
			if (b.m_Enabled == value) return;
			b.m_Enabled = value;
			MonoBehaviour mb = b as MonoBehaviour;
			if (mb == null || !mb.m_Awoken || b.m_GameObject.m_IsAsset || !b.gameObject.activeInHierarchy) return;
			Messages.Call(mb, value ? "OnEnable" : "OnDisable");
		}

		internal static void SetActive(GameObject go, bool value)
		{
			if (go.m_ActiveSelf == value) return;
			bool was = go.activeInHierarchy;
			go.m_ActiveSelf = value;
			if (go.m_IsAsset || IsDeferred(go)) return;
			Changed(go, was);
		}

		internal static void HierarchyChanged(GameObject go, bool wasActive)
		{
			if (go.m_IsAsset || IsDeferred(go)) return;
			Changed(go, wasActive);
		}

		static void Changed(GameObject go, bool was)
		{
			bool now = go.activeInHierarchy;
			if (was == now) return;
			if (now) Activate(go);
			else Deactivate(go);
		}

		static void Activate(GameObject go)
		{
			foreach (Component c in go.m_Components.ToArray())
			{
				if (!go.activeInHierarchy) return;
				Wake(c);
			}
			foreach (Transform child in go.m_Transform.m_Children.ToArray())
				if (child.gameObject.m_ActiveSelf) Activate(child.gameObject);
		}

		// The subtree has just gone inactive: OnDisable, and its coroutines stop.
		static void Deactivate(GameObject go)
		{
			foreach (Component c in go.m_Components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null || c.m_Destroyed) continue;
				Coroutines.StopAll(mb);
				if (mb.m_Awoken && mb.m_Enabled) Messages.Call(mb, "OnDisable");
			}
			foreach (Transform child in go.m_Transform.m_Children.ToArray())
				if (child.gameObject.m_ActiveSelf) Deactivate(child.gameObject);
		}

		internal static void Destroy(Object obj)
		{
			if (obj == null) return;
			GameObject go = obj as GameObject ?? (obj as Component).gameObject;
			if (go.m_IsAsset)
			{
				Debug.LogError("Destroying assets is not permitted to avoid data loss.");
				return;
			}
			if (!s_ToDestroy.Contains(obj)) s_ToDestroy.Add(obj);
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj == null) return;
			GameObject go = obj as GameObject;
			if (go != null)
			{
				if (go.activeInHierarchy) Deactivate(go);
				DestroyTree(go);
				if (go.m_Transform.m_Parent != null) go.m_Transform.m_Parent.m_Children.Remove(go.m_Transform);
				return;
			}
			Component c = (Component)obj;
			if (c is Transform)
			{
				Debug.LogError("Can't destroy Transform component of '" + c.name + "'.");
				return;
			}
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null)
			{
				Coroutines.StopAll(mb);
				if (mb.m_Awoken && mb.m_Enabled && mb.gameObject.activeInHierarchy) Messages.Call(mb, "OnDisable");
				if (mb.m_Awoken) Messages.Call(mb, "OnDestroy");
			}
			c.m_Destroyed = true;
			c.m_GameObject.m_Components.Remove(c);
		}

		static void DestroyTree(GameObject go)
		{
			if (go.m_Destroyed) return;
			foreach (Component c in go.m_Components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && mb.m_Awoken && !mb.m_Destroyed)
				{
					Coroutines.StopAll(mb);
					Messages.Call(mb, "OnDestroy");
				}
			}
			foreach (Component c in go.m_Components) c.m_Destroyed = true;
			go.m_Destroyed = true;
			s_Objects.Remove(go);
			foreach (Transform child in go.m_Transform.m_Children.ToArray())
				DestroyTree(child.gameObject);
		}

		// ---- scenes

		public static void AddScene(string name, Action build)
		{
			s_Scenes.Add(new KeyValuePair<string, Action>(name, build));
		}

		internal static int SceneIndex(string name)
		{
			for (int i = 0; i < s_Scenes.Count; i++)
				if (string.Equals(s_Scenes[i].Key, name, StringComparison.OrdinalIgnoreCase)) return i;
			return -1;
		}

		internal static AsyncOperation RequestLoad(int index)
		{
			if (index < 0 || index >= s_Scenes.Count)
			{
				Debug.LogError("Scene with build index " + index + " couldn't be loaded because it has not been added to the build settings.");
				return null;
			}
			s_LoadRequest = index;
			s_LoadOperation = new AsyncOperation();
			return s_LoadOperation;
		}

		// Loads a scene at once, as the first scene of a launch is loaded.
		public static void LoadScene(string name)
		{
			s_LoadRequest = SceneIndex(name);
			s_LoadOperation = new AsyncOperation();
			PerformLoad();
		}

		static void PerformLoad()
		{
			int index = s_LoadRequest;
			AsyncOperation op = s_LoadOperation;
			s_LoadRequest = -1;
			s_LoadOperation = null;
			foreach (GameObject go in s_Objects.ToArray())
				if (!go.m_Destroyed && go.m_Transform.m_Parent == null && !go.m_DontDestroy)
					DestroyNow(go);
			ActiveScene = s_Scenes[index].Key;
			Deferred(s_Scenes[index].Value);
			op.isDone = true;
		}

		// ---- messages from the native side (UnitySendMessage)

		internal static void PostMessage(string objectName, string method, string argument, float delay)
		{
			NativeMessage m = new NativeMessage();
			m.due = Time.s_Realtime + delay;
			m.objectName = objectName;
			m.method = method;
			m.argument = argument;
			s_Messages.Add(m);
		}

		static void DeliverMessages()
		{
			foreach (NativeMessage m in s_Messages.ToArray())
			{
				if (m.due > Time.s_Realtime) continue;
				s_Messages.Remove(m);
				GameObject go = GameObject.Find(m.objectName);
				if (go == null) Debug.Log("SendMessage: object " + m.objectName + " not found!");
				else go.SendMessage(m.method, m.argument);
			}
		}

		// ---- the frame

		public static void Frame()
		{
			// Each frame advances time by exactly FrameTime, a frame rate of 45, whatever the real
			// time taken, unlike Unity, where deltaTime is the measured time since the previous
			// frame.
			Time.Advance(FrameTime);
			DeliverMessages();
			RunStarts();
			Physics.Step();
			ForEachScript("Update");
			Tick();
			Coroutines.Resume(false);
			RunStarts();
			ForEachScript("LateUpdate");
			Coroutines.Resume(true);
			// Destruction comes after the end-of-frame coroutines here; in Unity, objects passed
			// to Destroy go away before rendering, so WaitForEndOfFrame coroutines there already
			// find them gone.
			foreach (Object obj in s_ToDestroy.ToArray()) DestroyNow(obj);
			s_ToDestroy.Clear();
			if (s_LoadRequest >= 0) PerformLoad();
			Input.EndFrame();
		}

		static void RunStarts()
		{
			bool any = true;
			while (any)
			{
				any = false;
				foreach (GameObject go in s_Objects.ToArray())
				{
					foreach (Component c in go.m_Components.ToArray())
					{
						MonoBehaviour mb = c as MonoBehaviour;
						if (mb == null || mb.m_Started || !mb.m_Awoken || !mb.m_Enabled || mb.m_Destroyed || !go.activeInHierarchy) continue;
						mb.m_Started = true;
						any = true;
						IEnumerator routine = Messages.Call(mb, "Start") as IEnumerator;
						if (routine != null) mb.StartCoroutine(routine);
					}
				}
			}
		}

		static void ForEachScript(string message)
		{
			foreach (GameObject go in s_Objects.ToArray())
			{
				foreach (Component c in go.m_Components.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb != null && mb.m_Started && mb.m_Enabled && !mb.m_Destroyed && go.activeInHierarchy)
						Messages.Call(mb, message);
				}
			}
		}

		static void Tick()
		{
			foreach (GameObject go in s_Objects.ToArray())
			{
				if (!go.activeInHierarchy) continue;
				foreach (Component c in go.m_Components.ToArray())
				{
					ITickable t = c as ITickable;
					Behaviour b = c as Behaviour;
					if (t != null && !c.m_Destroyed && (b == null || b.m_Enabled))
					{
						try { t.Tick(Time.deltaTime); }
						catch (Exception e) { LogException(e); }
					}
				}
			}
		}

		// The application going to the background (true) and coming back (false).
		public static void ApplicationPause(bool paused)
		{
			Broadcast("OnApplicationFocus", !paused);
			Broadcast("OnApplicationPause", paused);
		}

		static void Broadcast(string message, object arg)
		{
			foreach (GameObject go in s_Objects.ToArray())
				if (go.activeInHierarchy)
					foreach (Component c in go.m_Components.ToArray())
						if (c is MonoBehaviour && !c.m_Destroyed) Messages.Call((MonoBehaviour)c, message, arg);
		}

		internal static void LogException(Exception e)
		{
			Exceptions.Add(e);
			Debug.LogException(e);
		}
	}
}
