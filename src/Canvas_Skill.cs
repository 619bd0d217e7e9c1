/*
 * Plays a timed guide bar that closes itself. The bar animates in and the curtain fades to alpha
 * 0.2. Closing is armed at 0.4 s and runs at 1.12 s. Closing fades the curtain out, plays the
 * move-out animation, resumes game movement through GameMaster, and destroys the object 0.5 s
 * later.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class Canvas_Skill : MonoBehaviour
{
	GameObject m_Curtain;
	Transform m_transform;
	int GuideIndex;
	Text m_GuideText;
	Animation m_Animation;
	bool isEnd;	
	void Start ()
	{
		// Starts true so that ClosePopup does nothing until ButtonMoveIn clears the flag.
		isEnd = true;
		m_transform = transform;
		m_Animation = m_transform.GetComponent<Animation> ();
		m_GuideText = m_transform.FindChild ("Image_Up").FindChild ("Text_Guide").GetComponent<Text> ();
		m_Curtain = m_transform.FindChild ("Curtain").gameObject;
		StartCoroutine (ButtonMoveIn ());
	}
	
	IEnumerator ButtonMoveIn ()
	{
		m_Animation.Play ("GuideBar_MoveIn1");
		m_Animation.wrapMode = WrapMode.Once;
		iTween.FadeTo (m_Curtain, iTween.Hash ("a", 0.2f, 
		                                     "easetype", iTween.EaseType.easeOutCirc, 
		                                     "time", 0.6f));
		yield return new WaitForSeconds (0.4f);
		isEnd = false;
		// 0.4 s plus 0.72 s, so the popup closes 1.12 s after Start.
		yield return new WaitForSeconds (0.72f);
		ClosePopup ();
	}
	void ClosePopup ()
	{
		if (isEnd) {
			return;
		}
		// Set before the coroutine starts, so a second call cannot start a second close sequence.
		isEnd = true;
		
		// Stops the fading curtain from catching touches while it disappears.
		m_Curtain.GetComponent<Image> ().raycastTarget = false;

		StartCoroutine (_ClosePopup ());
	}

	IEnumerator _ClosePopup ()
	{
		iTween.FadeTo (m_Curtain, iTween.Hash ("a", 0.0f, 
						                                 "easetype", iTween.EaseType.easeOutCirc, 
						                                 "time", 0.4f));
		m_Animation.Play ("GuideBar_MoveOut1");
		m_Animation.wrapMode = WrapMode.Once;
		GameMaster.instance.ResumeGameMove ();
		
		yield return new WaitForSeconds (0.5f);
		Destroy (this.gameObject);
	}
}
