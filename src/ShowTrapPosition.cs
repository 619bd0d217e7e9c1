/*
 * Pulses the object's x and z scale for one second, shrinking by 0.8 per frame until x falls below
 * 0.2, then growing by 1.25 per frame until x exceeds 1, and repeating. When the second ends it
 * spawns RealTrap at its own position and rotation and destroys itself.
 */
using UnityEngine;

public class ShowTrapPosition : MonoBehaviour {
	
	public Transform RealTrap;
	private Transform m_Transform;
	private float liveTime = 1f;
	private bool isBig = true;

	void Start () {
		m_Transform = transform;
	}
	
	void Update () {
		if (liveTime > 0) {
			liveTime -= Time.deltaTime;
			
			if (isBig) {
				m_Transform.localScale = new Vector3 (m_Transform.localScale.x * 0.8f,
                                                     m_Transform.localScale.y,
                                                    m_Transform.localScale.z * 0.8f);
				if (m_Transform.localScale.x < 0.2f) {
					isBig = false;
				}
			} else {
				m_Transform.localScale = new Vector3 (m_Transform.localScale.x * 1.25f,
                                                    m_Transform.localScale.y,
                                                    m_Transform.localScale.z * 1.25f);
				if (m_Transform.localScale.x > 1f) {
					isBig = true;
				}
			}
			
			// Only reached while time remained at frame start, so the trap spawns once.
			if (liveTime <= 0) {
				Instantiate(RealTrap, m_Transform.position, m_Transform.rotation);
				Destroy(this.gameObject);
			}
		}
	}

	
}
