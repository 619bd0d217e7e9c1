/*
 * Shakes this object once when it starts, with an elastic punch over 2 seconds.
 */
using UnityEngine;

public class SceenShake : MonoBehaviour {
	void Start () {
		iTween.PunchPosition(this.gameObject, iTween.Hash("X", 10, "z",100, "easytype", iTween.EaseType.easeInOutElastic, "time", 2f));
	}
}
