/*
 * Runs a reward popup. initReward must be called to set it up, since the class has no Start. The
 * popup fades and slides in, and CloseReward is ignored until that one-second entry finishes.
 * Closing reverses the motion, then destroys the object after one second. Only in the MainGame
 * scene is the popup registered with GameMaster's quit-UI list and removed again on close.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class RewardManager : MonoBehaviour {
	private GameObject m_Background;
	private GameObject m_UIs;

	private bool isReady = false;

	private QuitUI m_ui = new QuitUI ();

	/// <summary>
	/// 0 when opened from the MainGame scene, otherwise 1; only 0 registers the popup as a quit UI.
	/// </summary>
	private int LoadLevel;

	private IEnumerator waitMoveIn(){
		yield return new WaitForSeconds (1.0f);
		isReady = true;
	}

	public void initReward(int count){
		
		LoadLevel = (M_GameData.GetInstance().m_CurrentScene == GameScenes.MainGame? 0: 1);

		m_Background = transform.FindChild ("BackGround").gameObject;
		m_UIs = transform.FindChild ("UIs").gameObject;

		iTween.FadeFrom (m_Background, 0.0f, 0.5f);
		// The UI group slides in from z -600 over 1 s; waitMoveIn waits the same 1 s before
		// allowing a close.
		iTween.MoveFrom (m_UIs, iTween.Hash ("z", -600, "easetype", iTween.EaseType.easeInOutBack, "time", 1));
		StartCoroutine (waitMoveIn ());

		m_UIs.transform.FindChild ("Text_Reward").GetComponent<Text> ().text = "+" + count;

		if (LoadLevel == 0) {
			m_ui.m_type = UIPopups.AdsReward;
			m_ui.m_UI = gameObject;
			GameMaster.instance.AddQuitUI (m_ui);
		}
	}

	public void CloseReward(){
		if (!isReady) {
			return;
		}

		// Clearing isReady makes further close calls no-ops while the exit runs.
		isReady = false;

		iTween.FadeTo (m_Background, 0f, 0.5f);
		iTween.MoveTo (m_UIs, iTween.Hash ("z", -600, "easetype", iTween.EaseType.easeInOutBack, "time", 1));
		StartCoroutine (waitMoveOut ());
	}

	private IEnumerator waitMoveOut(){
		yield return new WaitForSeconds (1.0f);

		// Stops this object's and its children's tweens before destruction.
		iTween.Stop (gameObject, true);

		if (LoadLevel == 0) {
			GameMaster.instance.RemoveQuitUI (m_ui);
		}

		Destroy (gameObject);
	}
}
