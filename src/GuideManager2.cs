/*
 * Shows a guide bar whose text comes from initGuide's index. initGuide must run before Start,
 * because ButtonMoveIn uses the animation and curtain references that initGuide assigns. After the
 * bar animates in and the curtain fades to alpha 0.2, a press on the curtain closes the bar.
 * Closing unpauses the player, fades the curtain, resumes game movement after 0.5 s and destroys
 * the bar.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class GuideManager2 : MonoBehaviour
{
	GameObject m_Curtain;
	Transform m_transform;
	int GuideIndex;
	Text m_GuideText;
	Animation m_Animation;
	bool isEnd;	
	void Start ()
	{
		isEnd = true;
		m_transform = transform;
		StartCoroutine (ButtonMoveIn ());
	}
	
	public void initGuide (int index)
	{
		m_transform = transform;
		GuideIndex = index;
		m_Animation = m_transform.GetComponent<Animation> ();
		m_GuideText = m_transform.FindChild ("Image_Up").FindChild ("Text_Guide").GetComponent<Text> ();
		m_Curtain = m_transform.FindChild ("Curtain").gameObject;
		// Indexes other than 0–2 leave the text unchanged.
		switch (GuideIndex) {
		case 0:
			m_GuideText.text = "touch and hold to move, try move to the flag";
			break;
		case 1:
			m_GuideText.text = "Don't be catched";
			break;
		case 2:
			m_GuideText.text = "Use the trap to drop it";
			break;
		default:
			break;
		}
	}
	
	IEnumerator ButtonMoveIn ()
	{
		m_Animation.Play ("GuideBar_MoveIn");
		m_Animation.wrapMode = WrapMode.Once;
		iTween.FadeTo (m_Curtain, iTween.Hash ("a", 0.2f, 
		                                     "easetype", iTween.EaseType.easeOutCirc, 
		                                     "time", 0.6f));
		yield return new WaitForSeconds (0.5f);
		isEnd = false;
		// The curtain gets its press handler only after 0.5 s, so early touches cannot close the
		// bar.
		addListener (m_Curtain);
	}
	
	public void ClosePopup ()
	{
		if (isEnd) {
			return;
		}
		isEnd = true;
		
		// Turns off touch capture on the curtain so it stops blocking input while fading out.
		m_Curtain.GetComponent<Image> ().raycastTarget = false;

		StartCoroutine (_ClosePopup ());
	}
	
	IEnumerator _ClosePopup ()
	{
		iTween.FadeTo (m_Curtain, iTween.Hash ("a", 0.0f, 
						                                 "easetype", iTween.EaseType.easeOutCirc, 
						                                 "time", 0.4f));
		m_Animation.Play ("GuideBar_MoveOut");
		m_Animation.wrapMode = WrapMode.Once;

		GameMaster.instance.m_PlayerControl.SetPauseGame(false);
			
		yield return new WaitForSeconds (0.5f);
		GameMaster.instance.ResumeGameMove ();
		Destroy (this.gameObject);
	}
	
	void addListener (GameObject m_obj)
	{
		EventTriggerListener.Get (m_obj).onDown = OnButtonDown;
	}
	
	void OnButtonDown (GameObject go)
	{
		if (go == m_Curtain) {
			ClosePopup ();
		}
	}
}
