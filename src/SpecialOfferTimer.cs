/*
 * Shows the special-offer countdown on a TextMesh. It refreshes the text from M_GameData every 0.2
 * s, and the first refresh happens on the first frame.
 */
using UnityEngine;

public class SpecialOfferTimer : MonoBehaviour {
	private TextMesh m_TextMesh;

	private float refreshTime = -0.2f;

	void Start () {
		// Sorting order 101 places the text above default-order sprites.
		GetComponent<MeshRenderer> ().sortingOrder = 101;

		m_TextMesh = GetComponent<TextMesh>();
	}
	
	void Update () {
		refreshTime -= Time.deltaTime;

		if (refreshTime < 0) {
			refreshTime = 0.2f;
			m_TextMesh.text = M_GameData.GetInstance ().GetTimeLeftString ();
		}
	}
}
