/*
 * Runs the network time-out popup. Start fades in every child except the close button, starts that
 * button's entry animation a frame later, sets the three texts for the current language and
 * registers the popup with GameMaster as a quit UI. ClosePopup sets isEnd, which blocks repeated
 * calls, then animates out, unregisters and destroys the popup.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class TimeOutManager : MonoBehaviour {
	private Transform m_transform;

	private GameObject m_gameObject;

	private GameObject ButtonClose;

	private bool isEnd = false;

	private Animation m_ButtonAnimation;

	private bool isIOS = false;

	/// <summary>
	/// Rows are the title, the message and the button label; columns follow the language index from
	/// CheckGameLanguage.
	/// </summary>
	private string[,] m_Strings = {
		{"TIME OUT", "网络超时", "網絡超時"},
		{"Please check your network", "请检查您的网络", "請檢查您的網絡"},
		{"OK", "好的", "好的"},
	};

	private bool isAndroid = true;

	private QuitUI m_ui = new QuitUI();

	void Start () {
		m_transform = transform;

		m_gameObject = gameObject;

		for (int i = 0, len = m_transform.childCount; i < len; i++) {
			if ((m_transform.GetChild (i)).name != "Button_Close") {
				iTween.FadeFrom ((m_transform.GetChild (i)).gameObject, 0.0f, 0.6f);
			}
		}

		ButtonClose = m_transform.FindChild ("Button_Close").gameObject;

		m_ButtonAnimation = ButtonClose.GetComponent<Animation> ();

		StartCoroutine (ButtonMoveIn ());

		int languageIndex = (int)Single.GetInstance ().CheckGameLanguage ();

		m_transform.FindChild ("Text").GetComponent<Text>().text = m_Strings [0, languageIndex];

		m_transform.FindChild ("Text_Small").GetComponent<Text>().text = m_Strings [1, languageIndex];

		ButtonClose.transform.FindChild ("Text").GetComponent<Text>().text = m_Strings[2, languageIndex];


		m_ui.m_type = UIPopups.TimeOut;
		m_ui.m_UI = gameObject;

		GameMaster.instance.AddQuitUI (m_ui);
	}

	private IEnumerator ButtonMoveIn(){
		// Waits one frame before starting the button animation.
		yield return 0;

		m_ButtonAnimation.Play ("Button_MoveIn");
		m_ButtonAnimation.wrapMode = WrapMode.Once;
	}

	public void ClosePopup(){
		if (isEnd) {
			return;
		}

		isEnd = true;

		StartCoroutine (_ClosePopup ());

		AudioManager.GetInstance ().PlayerAudio_UIButtonClick ();
	}

	private IEnumerator _ClosePopup(){

		// Button exit first, then after 0.1 s the popup fades for 0.4 s; unregistration and
		// destruction come after the fade.
		m_ButtonAnimation.Play ("Button_MoveOut");
		m_ButtonAnimation.wrapMode = WrapMode.Once;

		yield return new WaitForSeconds (0.1f);

		iTween.FadeTo (m_gameObject, 0.0f, 0.4f);
		yield return new WaitForSeconds (0.4f);

		GameMaster.instance.RemoveQuitUI (m_ui);

		iTween.Stop (m_gameObject, true);
		Destroy (m_gameObject);
	}
}
