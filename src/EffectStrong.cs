/*
 * Destroys its own game object once accumulated frame time exceeds the fixed eight-second
 * lifetime.
 */
using UnityEngine;

public class EffectStrong : MonoBehaviour {
    private float m_timer;
    private float m_liveTime = 8f;

    void Start () {

    }
	
	void Update () {
        m_timer += Time.deltaTime;
        if (m_timer > m_liveTime)
        {
            Destroy(this.gameObject);
        }
    }
}
