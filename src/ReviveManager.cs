/*
 * Revive offer with a countdown. initRevive must be called to find the children, lay out the ad
 * and gem buttons, animate the panel in and register it with GameMaster. The countdown runs at 0.1
 * speed until waitMoveIn, 0.8 s later, switches to full speed and sets isReady. Only then do
 * AdsRevive, DiamondRevive and CloseRevive act, and the "RC" animation ending counts as declining.
 * Every path ends in MoveOut, which clears isReady, plays "TC" and destroys the object one second
 * later.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

public class ReviveManager : MonoBehaviour
{
	private Transform m_UITransform;
	private GameObject m_Background;
	private GameObject m_UIs;
	private GameObject Button_Ads;
	private GameObject Button_Buy;
	private GameObject Button_Close;
	private bool isReady;

	private SkeletonAnimation m_CountDownAnim;
	private Text m_TextInfo;

	private bool isreveving;

	private static Action qs;

	private string[] m_texts = new string[]{"You have a chance to revive","您有一次复活机会","您有一次復活機會"};
	private QuitUI m_ui = new QuitUI();

	IEnumerator waitMoveIn()
	{
		yield return new WaitForSeconds(0.5f);
		AudioManager.GetInstance().PlayTickMusic();
		yield return new WaitForSeconds(0.3f);
		m_CountDownAnim.timeScale = 1f;
		isReady = true;
	}
	public void initRevive(bool isAdsReady ,bool isDiamondEnough)
	{
		m_Background = transform.FindChild("BackGround").gameObject;
		m_UITransform = transform.FindChild("UIs");
		m_UIs = m_UITransform.gameObject;
		m_CountDownAnim = m_UITransform.FindChild("CountDown").GetComponent<SkeletonAnimation>();
		m_CountDownAnim.timeScale =0.1f;
		m_CountDownAnim.state.End +=M_CountDownAnim_state_End;
		Button_Ads = m_UITransform.FindChild("Button_Ads").gameObject;
		Button_Buy = m_UITransform.FindChild("Button_Buy").gameObject;
		Button_Close = m_UITransform.FindChild("Button_Close").gameObject;
		m_TextInfo = m_UITransform.FindChild("Text_Info").GetComponent<Text>();
		// The language value cast to int indexes m_texts, so the array order must match the values
		// CheckGameLanguage returns.
		m_TextInfo.text = m_texts[(int)Single.GetInstance().CheckGameLanguage()];
		// If ads aren't ready, only the buy button shows, moved to y -543. The gem check runs only
		// when ads are ready: then the buy button is hidden and the ads button moves to y -490. If
		// neither is available, the buy button still shows.
		if(!isAdsReady)
		{
			Button_Ads.SetActive(false);
			Button_Buy.transform.localPosition = new Vector3(0f,-543f,0f);
		}
		else if(!isDiamondEnough)
		{
			Button_Buy.SetActive(false);
			Button_Ads.transform.localPosition = new Vector3(0f,-490f,0f);
		}
		iTween.FadeFrom(m_Background,0f,0.7f);
		iTween.MoveFrom(m_UIs, iTween.Hash("z",-600,"easetype",iTween.EaseType.easeInOutBack,"time",1));
		StartCoroutine(waitMoveIn());
		
		m_ui.m_type = UIPopups.Revive;
		m_ui.m_UI = this.gameObject;
		GameMaster.instance.AddQuitUI(m_ui);
	}

	void M_CountDownAnim_state_End (Spine.AnimationState state, int trackIndex)
	{
		// "TC", started by every exit path, is held stopped when it ends.
		if(state.GetCurrent(trackIndex).ToString()=="TC")
		{
			m_CountDownAnim.timeScale = 0f;
		}
		else if(isReady &&state.GetCurrent(trackIndex).ToString()=="RC")
		{
			CloseRevive();
		}
	}

	public void AdsRevive()
	{
		if(!isReady ||isreveving)
		{
			return;
		}
		isreveving = true;
        // The scene check keeps GameMaster from being revived if the callback runs once the
        // current scene is no longer MainGame.
        Action Callback = () => {
            if(M_GameData.GetInstance().m_CurrentScene == GameScenes.MainGame)
            {
		    GameMaster.instance.ReviveGame();
		    GameMaster.instance.FinishAds();
		    GameMaster.instance.LoadingMoveOut(false,false);
            }
		};
		// The same callback is passed in both callback positions.
		Glb<Aux_UnityAndroid>.Inst.showAdVideo(null,Callback, Callback);

		MoveOut();
		m_CountDownAnim.state.SetAnimation(1,"TC",false);
	}

	public void DiamondRevive()	//消耗30钻石复活
	{
		if(!isReady ||isreveving)
		{
			return;
		}
		// With fewer than 30, the tap does nothing and the offer stays open.
		if(M_GameData.GetInstance().GetPlayerGold()>=30)
		{
			isreveving = true;
			M_GameData.GetInstance().AddPlayerGold(-30);
			GameMaster.instance.ReviveGame();
			GameMaster.instance.AddDiamond();
			MoveOut();
			m_CountDownAnim.state.SetAnimation(1,"TC",false);
		}
	}
	public void CloseRevive()
	{
		if(!isReady)
		{
			return;
		}
		GameMaster.instance.reviveFail();
		AudioManager.GetInstance().ReviveFail();
		MoveOut();
		m_CountDownAnim.state.SetAnimation(1,"TC",false);
	}

	void MoveOut()
	{
		isReady = false; 
		AudioManager.GetInstance().StopTickMusic();
		iTween.FadeTo(m_Background,0f,0.5f);
		iTween.MoveTo(m_UIs, iTween.Hash("z",-600,"easetype",iTween.EaseType.easeInOutBack,"time",1));
		StartCoroutine(waitMoveOut());
	}
	IEnumerator waitMoveOut()
	{
		yield return new WaitForSeconds(1f);
		iTween.Stop(this.gameObject,true);
		GameMaster.instance.RemoveQuitUI(m_ui);
		Destroy(this.gameObject);
	}
}
