/*
 * Shows a localized not-enough-diamonds notice that fades in over 0.3 s. UIMoveOut fades it out
 * and destroys it, and only once the fade-in has finished. In the MainGame scene, the notice is
 * also registered with GameMaster as a quit-able popup and unregistered before it is destroyed.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
public class LeakOfDiamonds : MonoBehaviour
{
	GameObject m_go;
	bool isReady;
	Text m_text;
	bool isScenePlay;

	QuitUI m_ui= new QuitUI();
	// Use this for initialization
	void Start ()
	{
		m_go = gameObject;
		iTween.FadeFrom (m_go, 0, 0.3f);
		if(M_GameData.GetInstance().m_CurrentScene == GameScenes.MainGame){
			isScenePlay =true;
		}
		StartCoroutine(waitMoveIn());
		// Registration happens only in MainGame, and waitMoveOut unregisters under the same flag.
		if(isScenePlay){
			m_ui.m_type = UIPopups.LeakOfDiamonds;
			m_ui.m_UI = gameObject;
			
			GameMaster.instance.AddQuitUI(m_ui);
		}


		m_text = transform.FindChild("Text_Info").GetComponent<Text>();
		
		// Simplified and Traditional Chinese have their own text; every other language falls back
		// to English.
		switch(Single.GetInstance().CheckGameLanguage()){
			
		case GameLanguage.Chinese_S:
			m_text.text = "亲，钻石不够啦！";
			
			break;
		case GameLanguage.Chinese_T:
			m_text.text = "鑽石不足";
			break;
		default:
			m_text.text = "diamonds are not enough";
			break;
		}
	}

	IEnumerator waitMoveIn(){
		yield return new WaitForSeconds(0.3f);
		isReady = true;
	}
	
	public void UIMoveOut(){
		// Ignores calls during the fade-in and any repeat call after the first one.
		if(!isReady){
			return;
		}
		isReady = false;
		iTween.FadeTo (m_go, 0, 0.3f);
		StartCoroutine(waitMoveOut());
	}
	
	IEnumerator waitMoveOut(){
		yield return new WaitForSeconds(0.3f);
		iTween.Stop(m_go,true);
		if(isScenePlay){
			GameMaster.instance.RemoveQuitUI(m_ui);
		}
		Destroy(m_go);
	}
}
