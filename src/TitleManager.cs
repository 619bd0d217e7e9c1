/*
 * Loads the MainGame scene asynchronously one frame after start, then unloads the Title scene.
 */
using UnityEngine;
using System.Collections;
using Spine.Unity;
using Spine;
using UnityEngine.SceneManagement;

public class TitleManager : MonoBehaviour {

    // Use this for initialization
    void Start () {
        StartCoroutine(StartNextSence());
	}

    IEnumerator StartNextSence()
    {
            yield return 0;
        
        AsyncOperation m_asyn = SceneManager.LoadSceneAsync("MainGame");
        yield return m_asyn;
        // Runs only after the load finishes, because yielding the AsyncOperation waits for it.
        SceneManager.UnloadScene("Title");
    }

}
