/*
 * Shows the player's diamond total on a canvas bound to the main camera. The panel slides in from
 * 500 units further along z, AddDiamond re-reads the total from M_GameData and pulses the icon,
 * and DiamondsMoveOut slides the panel back out and destroys the whole canvas one second later.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class Canvas_Diamonds : MonoBehaviour {
	GameObject m_Diamonds;
	GameObject image;
	Vector3 m_OrigPos;
	Text m_DiamondsCount;
	void Start () {
		GetComponent<Canvas>().worldCamera = Camera.main.GetComponent<Camera>();
		m_Diamonds = transform.FindChild("Diamonds").gameObject;
		// Saved so that DiamondsMoveOut sends the panel back to the same +500 z offset that the
		// entry tween started from.
		m_OrigPos = m_Diamonds.transform.position;
		iTween.MoveFrom(m_Diamonds,iTween.Hash("z",m_OrigPos.z+500,
		                                       "easetype", iTween.EaseType.easeInOutBack,
		                                       "time",1.0f));
		m_DiamondsCount = m_Diamonds.transform.FindChild("Text").GetComponent<Text>();
		image = m_Diamonds.transform.FindChild("Image").gameObject;

		m_DiamondsCount.text = M_GameData.GetInstance().GetPlayerGold().ToString();
	}

	public void AddDiamond(){
		m_DiamondsCount.text = M_GameData.GetInstance().GetPlayerGold().ToString();
		iTween.PunchScale(image,Vector3.one * 1.05f,0.5f);
	}

	public void DiamondsMoveOut(){
		iTween.MoveTo(m_Diamonds,iTween.Hash("z",m_OrigPos.z+500,
		                                       "easetype", iTween.EaseType.easeInOutBack,
		                                       "time",1.0f));
		StartCoroutine(_DiamondsMoveOut());
	}

	public Vector3 GetDiamondPos(){
		return image.transform.position;
	}

	IEnumerator _DiamondsMoveOut(){
		// Waits the length of the one-second exit tween, then stops tweens on this object and its
		// children before destroying it.
		yield return new WaitForSeconds(1.0f);
		iTween.Stop(gameObject,true);
		GameObject.Destroy(gameObject);
	}
}
