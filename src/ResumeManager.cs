/*
 * Shows a tap-to-continue overlay with text in the current language. A press on its BackGround
 * child fades it out over 0.4 s, tells Single to resume the game and destroys the overlay.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class ResumeManager : MonoBehaviour {
	private GameObject m_ResumeGo;
	private bool isOut = false;
	/// <summary>
	/// Indexed by the numeric value of CheckGameLanguage, so the order must match that enum.
	/// </summary>
	readonly string[] m_Texts = {"Tap to continue", "点击继续", "點擊繼續"};

	void Start () 
	{
		m_ResumeGo = transform.FindChild("BackGround").gameObject;
		addListener(m_ResumeGo);
		m_ResumeGo.GetComponentInChildren<Text>().text = m_Texts[(int)Single.GetInstance().CheckGameLanguage()];
	}

	private void MoveOut(){
		// isOut keeps repeated presses during the fade from resuming the game twice.
		if (!isOut) {
			isOut = true;

			iTween.FadeTo (m_ResumeGo, 0.0f, 0.4f);

			StartCoroutine (waitToResume ());
		}
	}

	private IEnumerator waitToResume(){
		yield return new WaitForSeconds (0.4f);
		Single.GetInstance ().ResumeGame ();

		Destroy (gameObject);
	}

	private void addListener(GameObject m_obj){
		EventTriggerListener.Get(m_obj).onDown = OnButtonDown;
	}

	private void OnButtonDown(GameObject go)
	{
		if (go == m_ResumeGo) {
			MoveOut ();
		}
	}
}
