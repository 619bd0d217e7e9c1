/*
 * Quit-confirmation popup. Start fades the background in, plays both buttons' move-in clip and
 * registers the popup with GameMaster. MoveOutUI fades and animates it out, then 0.3 s later
 * unregisters and destroys it. Quit ends the application.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public class QuitGame : MonoBehaviour 
{
	private GameObject m_Background;
	private Transform m_transform;
	private Animation m_ButtonCloseAnim;
	private Animation m_ButtonExitAnim;
	private bool isOut;

	private QuitUI m_ui = new QuitUI();
	void Start()
	{
		m_transform = transform;
		m_Background = transform.FindChild("BackGround").gameObject;
		iTween.FadeFrom(m_Background,0f,0.5f);
		m_ButtonCloseAnim = m_transform.FindChild("Button_Close").GetComponent<Animation>();
		m_ButtonExitAnim = m_transform.FindChild("Button_Exit").GetComponent<Animation>();
		m_ButtonCloseAnim.Play(M_Functions.Button_MoveIn+1);
		m_ButtonExitAnim.Play(M_Functions.Button_MoveIn+1);

		m_ui.m_type = UIPopups.QuitGame;
		m_ui.m_UI = this.gameObject;
		GameMaster.instance.AddQuitUI(m_ui);
	}

	public void MoveOutUI()
	{
		// isOut makes repeated close requests start only one fade and one destroy.
		if(!isOut)
		{
			isOut = true;
			iTween.FadeTo(m_Background,0f,0.3f);
		    m_ButtonCloseAnim.Play(M_Functions.Button_MoveOut);
			m_ButtonExitAnim.Play(M_Functions.Button_MoveOut);
			StartCoroutine(_WaitOut());
		}
	}
	IEnumerator _WaitOut()
	{
		yield return new WaitForSeconds(0.3f);
		// Stops any tween still running on the background and its children before the object is
		// destroyed.
		iTween.Stop(m_Background,true);
		GameMaster.instance.RemoveQuitUI(m_ui);
		Destroy(this.gameObject);
	}
	public void Quit()
	{
		Application.Quit();
	}
}
