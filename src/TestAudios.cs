/*
 * Plays the start music on launch and offers public methods that switch between start and
 * background music through the shared AudioManager instance.
 */
using UnityEngine;

public class TestAudios : MonoBehaviour {

	// Use this for initialization
	void Start () {
        AudioManager.GetInstance().PlayStartMusic();
    }

    public void PlayStart()
    {
        AudioManager.GetInstance().PlayStartMusic();
    }

    public void PlayBack()
    {
        AudioManager.GetInstance().PlayBackgroundMusic();
    }
}
