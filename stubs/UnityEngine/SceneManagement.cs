/*
 * Stand-in for UnityEngine.SceneManagement.SceneManager: a load by name (case-insensitive) or by
 * build index asks the engine to build that scene at the end of the frame; every object not marked
 * DontDestroyOnLoad is destroyed first. Only one scene is loaded at a time.
 */
using UnityEngine.Host;

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		public static AsyncOperation LoadSceneAsync(string sceneName) { return LoadSceneAsync(Index(sceneName)); }
		public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) { return Engine.RequestLoad(sceneBuildIndex); }
		public static void LoadScene(int sceneBuildIndex) { Engine.RequestLoad(sceneBuildIndex); }

		// A Single load has already removed every other scene, and the last loaded scene cannot
		// be unloaded, so there is never anything to unload.
		public static bool UnloadScene(string sceneName)
		{
			Debug.Log("Unloading the last loaded scene " + sceneName + " is not supported.");
			return false;
		}

		static int Index(string sceneName)
		{
			int index = Engine.SceneIndex(sceneName);
			if (index < 0) Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings.");
			return index;
		}
	}
}
