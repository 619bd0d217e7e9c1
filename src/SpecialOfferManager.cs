/*
 * Runs the special-offer popup. Start wires click listeners on the buy and close buttons, fills
 * the reward list in the current language and plays the entry fades and button animations. Update
 * refreshes the countdown text five times a second from M_GameData. SpecialOfferMoveOut sets
 * isEnd, which blocks further clicks, then fades everything out and destroys the popup after 0.5
 * s.
 */
using System;
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class SpecialOfferManager : MonoBehaviour {
	private GameObject m_UIs;

	private GameObject Button_Buy;
	private GameObject Button_Close;

	private Transform m_transform;

	private bool isEnd = false;

	private Animation m_BuyAnim;
	private Animation m_CloseAnim;

	private Text m_Timer;
	/// <summary>
	/// Starts below zero so the first Update fills the timer at once; it then resets to 0.2 s.
	/// </summary>
	private float refreshTime = -0.2f;

	/// <summary>
	/// Indexed by the numeric value of CheckGameLanguage, so the order must follow that enum.
	/// </summary>
	private string[] m_strings = {
		"● angel suit"
		+Environment.NewLine + "● devil suit"
		+Environment.NewLine + "● No ads",

		"  ● 天使套装"
		+Environment.NewLine + "  ● 恶魔套装"
		+Environment.NewLine + "  ● 去广告",

		"  ● 天使套装"
		+Environment.NewLine + "  ● 惡魔套裝"
		+Environment.NewLine + "  ● 去廣告"
	};

	void Start () {
		m_transform = transform;

		Button_Buy = m_transform.FindChild ("Button_Buy").gameObject;
		Button_Close = m_transform.FindChild ("Button_Close").gameObject;

		addListener (Button_Buy);
		addListener (Button_Close);

		m_BuyAnim = Button_Buy.GetComponent<Animation> ();
		m_CloseAnim = Button_Close.GetComponent<Animation> ();

		m_UIs = m_transform.FindChild ("UIs").gameObject;

		m_UIs.transform.FindChild ("Text_Reward").GetComponent<Text> ().text = m_strings [(int)Single.GetInstance().CheckGameLanguage ()];

		m_Timer = m_UIs.transform.FindChild ("Text_Timer").GetComponent<Text> ();

		SpecialOfferMoveIn ();

		AudioManager.GetInstance ().PlayAudio_OpenSpecialOffer ();
	}


	void Update(){
		refreshTime -= Time.deltaTime;

		// Refreshing every 0.2 s instead of every frame avoids rebuilding the string each frame.
		if (refreshTime < 0) {
			refreshTime = 0.2f;
			m_Timer.text = M_GameData.GetInstance ().GetTimeLeftString ();
		}
	}

	private void SpecialOfferMoveIn(){
		iTween.FadeFrom (m_UIs, 0.0f, 0.5f);

		iTween.FadeFrom (Button_Buy, 0.0f, 0.7f);
		iTween.FadeFrom (Button_Close, 0.0f, 0.7f);

		m_BuyAnim.Play (M_Functions.Button_MoveIn);
		m_CloseAnim.Play (M_Functions.Button_MoveIn);
	}

	public void SpecialOfferMoveOut(){
		if (isEnd) {
			return;
		}

		isEnd = true;

		iTween.FadeTo (m_UIs, 0.0f, 0.5f);

		iTween.FadeTo (Button_Buy, 0.0f, 0.5f);
		iTween.FadeTo (Button_Close, 0.0f, 0.5f);

		m_BuyAnim.Play (M_Functions.Button_MoveOut);
		m_CloseAnim.Play (M_Functions.Button_MoveOut);

		StartCoroutine (_WaitOut ());
	}

	private IEnumerator _WaitOut(){
		yield return new WaitForSeconds (0.5f);

		Destroy (gameObject);
	}

	private void addListener(GameObject m_obj){
		EventTriggerListener.Get(m_obj).onClick = OnButtonClick;
	}

	private void OnButtonClick(GameObject go)
	{
		if (isEnd) {
			return;
		}

		AudioManager.GetInstance ().PlayerAudio_UIButtonClick();

		// Both buttons play the click sound, but in this handler only the close button leads to
		// any further action.
		if (go == Button_Close) {
			SpecialOfferMoveOut ();
		}
	}
}
