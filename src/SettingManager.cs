/*
 * Runs the settings popup. Start reads the saved music and sound flags to set the "inactive"
 * overlays, fades in every child except the close button, plays the button's entry animation and
 * registers the popup with GameMaster as a quit UI. The toggle methods flip each setting through
 * AudioManager. ClosePopup sets isEnd, which blocks all later input, then animates out,
 * unregisters and destroys the popup.
 */
using UnityEngine;
using System.Collections;

public class SettingManager : MonoBehaviour {

	private Transform m_transform;

	private Transform Button_Music;
	private Transform Button_Audio;

	private GameObject ButtonClose;

	private GameObject m_gameObject;

	private GameObject InActive_Music;
	private GameObject InActive_Audio;

	private bool isEnd = false;

	private Animation m_ButtonAnimation;

	private bool isIOS = false;

	public Sprite achievement_Android;

	private bool isAndroid = true;

	private QuitUI m_ui = new QuitUI();

	void Start () {
		m_transform = transform;

		Button_Music = m_transform.FindChild ("Button_Music");
		Button_Audio = m_transform.FindChild ("Button_Audio");

		InActive_Music = Button_Music.FindChild ("InActive_Music").gameObject;
		InActive_Audio = Button_Audio.FindChild ("InActive_Audio").gameObject;

		// An overlay is shown only while its setting is off, so it is hidden here when the setting
		// is on.
		if (M_GameData.GetInstance ().GetIsMusicOpen ()) {
			InActive_Music.SetActive (false);
		}

		if (M_GameData.GetInstance ().GetIsAudioOpen ()) {
			InActive_Audio.SetActive (false);
		}

		m_gameObject = gameObject;

		// The close button is skipped because it has its own entry animation below.
		for (int i = 0, len = m_transform.childCount; i < len; i++) {
			if ((m_transform.GetChild (i)).name != "Button_Close") {
				iTween.FadeFrom ((m_transform.GetChild (i)).gameObject, 0.0f, 0.6f);
			}
		}

		ButtonClose = m_transform.FindChild ("Button_Close").gameObject;

		m_ButtonAnimation = ButtonClose.GetComponent<Animation> ();

		m_ButtonAnimation.Play ("Button_MoveIn");
		m_ButtonAnimation.wrapMode = WrapMode.Once;

		m_ui.m_type = UIPopups.Setting;
		m_ui.m_UI = gameObject;

		GameMaster.instance.AddQuitUI (m_ui);
	}

	public void ChangeMusicState (){
		// Once closing has begun, toggles are ignored.
		if (isEnd) {
			return;
		}

		if (M_GameData.GetInstance ().GetIsMusicOpen ()) {
			AudioManager.GetInstance ().CloseMusic ();
			InActive_Music.SetActive (true);

			// The click sound plays after the change, so it is heard when sound is being
			// re-enabled and follows the new sound state.
			AudioManager.GetInstance ().PlayerAudio_UIButtonClick ();
		} else {
			AudioManager.GetInstance ().OpenMusic ();
			InActive_Music.SetActive (false);

			AudioManager.GetInstance ().PlayerAudio_UIButtonClick ();
		}
	}

	public void ChangeAudioState (){
		if (isEnd) {
			return;
		}

		if (M_GameData.GetInstance ().GetIsAudioOpen ()) {
			AudioManager.GetInstance ().CloseAudio ();
			InActive_Audio.SetActive (true);

			AudioManager.GetInstance ().PlayerAudio_UIButtonClick ();
		} else {
			AudioManager.GetInstance ().OpenAudio ();
			InActive_Audio.SetActive (false);

			AudioManager.GetInstance ().PlayerAudio_UIButtonClick ();
		}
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

		// Button exit first, then after 0.1 s the whole popup fades for 0.4 s; unregistration and
		// destruction come only after the fade ends.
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
