/*
 * Sets the orthographic size from the screen aspect ratio: 540 at 9:16, falling linearly to 470 at
 * 3:4.
 */
using UnityEngine;

public class CameraAdjust : MonoBehaviour {

	void Awake () {
		float scale_min = 9/16f;
		float scale_max = 3/4f;
		float c = 70f/(scale_max - scale_min);
		GetComponent<Camera>().orthographicSize = 540 - c * ((1f*Screen.width)/Screen.height-scale_min);
	}
}
