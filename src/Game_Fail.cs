/*
 * Game-over screen. LevelFail finds the children, sets the title sprite, best score and reward
 * texts, then calls moveIn. moveIn staggers the buttons in, fades the title and curtain, and
 * starts the new-unlock and new-high-score checks. A new high score spawns a Spine prefab whose
 * events swap the title sprite and shake the screen, while the curtain's raycaster blocks input.
 * MoveOut sends everything out and deactivates the object after 1.2 s. Enabling and disabling the
 * object call showAdBanner with true and false.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class Game_Fail : MonoBehaviour
{
	Transform m_transform;
    GameObject Image_NewProperty;
    GameObject FailText;
	GameObject FailCurtain;
	GameObject Button_Ads;
	GameObject Button_Gift;
	GameObject Button_Replay;
	GameObject Button_Back;
	UnityEngine.UI.GraphicRaycaster m_failCurtainRaycaster;
	
	Text Text_BestScore;
	Text Text_BestScoreT;
	Text Text_Info;
	/// <summary>
	/// These flags record that a reward button's exit has already started, so MoveOut does not play
	/// it a second time.
	/// </summary>
	bool isAdsButtonOut;
	bool isGiftButtonOut;
	bool isNewPropertyShow;
	int PropertyIndex;
	SphereCollider m_ButtonCollider;

	Color ColorBestScore = new Color(16f/255,83f/255,125f/255,1f);
	/// <summary>
	/// White at 70% alpha, reapplied to the curtain image on each showing because TextsMoveOut
	/// fades it to 0.
	/// </summary>
	Color m_CurtainColor = new Color(1f,1f,1f,0.7f);
    public Sprite[] m_FailTexts;
    Sprite[] m_NewProperties;
	public GameObject NewScore;
    string[] m_strings = new string[]{"Free","免费","免費"};
    TextMesh m_GiftCostText;
	TextMesh m_AdsRewardText;

	void OnEnable()
	{
        // While CGManager.rwIsCgState is set, the banner is left unchanged, and players with
        // no-ads never get the banner call.
        if (CGManager.rwIsCgState)
           return;
        if (!M_GameData.GetInstance().GetIsNoads())
            Glb<Aux_UnityAndroid>.Inst.showAdBanner(true, true);
	}
	void OnDisable()
	{
        if (CGManager.rwIsCgState)
        return;
        if (!M_GameData.GetInstance().GetIsNoads())
            Glb<Aux_UnityAndroid>.Inst.showAdBanner(false, true);
	}
	public void LevelFail()
	{
		m_transform = transform;
        Transform CanvasButton = m_transform.FindChild("Canvas_Button");
		Button_Replay  = CanvasButton.FindChild("Button_Replay").gameObject;
		m_ButtonCollider = Button_Replay.GetComponent<SphereCollider>();
		Button_Back  = CanvasButton.FindChild("Button_Back").gameObject;

        Transform CanvasText = m_transform.FindChild("Canvas_Text");
        Text_BestScore = CanvasText.FindChild("BestScore").GetComponent<Text>();
        Text_BestScoreT = Text_BestScore.transform.FindChild("Text_BestScore").GetComponent<Text>();
		FailText = CanvasText.FindChild("Text_Fail").gameObject;
		// Survival mode shows title sprite 1 and the stored high score; other modes show sprite 0
		// and no score.
		if(GameMaster.instance.isSurvivalMod)
		{
            FailText.GetComponent<Image>().sprite = m_FailTexts[1];
			int Score = M_GameData.GetInstance().GetHighScore();
            Text_BestScore.text = Score.ToString();
            // Each extra digit moves the score 18 units left: one digit sits at x 114, two at 96,
            // three at 78, four at 60, and five or more at 42. A score of 250 lands at 78.
            if(Score>9)
            {
			if(Score>99)
            {
                if(Score>999)
                {
                    if(Score>9999)
                    Text_BestScore.transform.localPosition = new Vector3(42f,200f,0f);
                    else
                    Text_BestScore.transform.localPosition = new Vector3(60f,200f,0f);
                }
                else
                Text_BestScore.transform.localPosition = new Vector3(78f,200f,0f);
            }
            else
            Text_BestScore.transform.localPosition = new Vector3(96f,200f,0f);
            }
            else
            Text_BestScore.transform.localPosition = new Vector3(114f,200f,0f);
			Text_BestScoreT.text = "Best Score:";
            // Clears any tween left on the score text before the fade-in starts from the reset
            // colour.
            iTween.Stop(Text_BestScore.gameObject);
			Text_BestScore.color = ColorBestScore;
			Text_BestScoreT.color = ColorBestScore;
			iTween.FadeFrom(Text_BestScore.gameObject,0f,0.5f);
		}
		else
		{
			FailText.GetComponent<Image>().sprite = m_FailTexts[0];
			Text_BestScore.text = string.Empty;
			Text_BestScoreT.text = string.Empty;
		}
        FailText.GetComponent<Image>().SetNativeSize();
		FailCurtain = m_transform.FindChild("Curtain").gameObject;
		m_failCurtainRaycaster = FailCurtain.GetComponent<UnityEngine.UI.GraphicRaycaster>();
		// The raycaster stays off until CheckNewScore decides whether input must be blocked.
		m_failCurtainRaycaster.enabled = false;
        m_NewProperties = GameMaster.instance.NewProperties;

        Image_NewProperty = CanvasText.FindChild("NewProperty").gameObject;
        Image_NewProperty.SetActive(false);

		Button_Ads = CanvasButton.FindChild("Button_Ads").gameObject;
		m_AdsRewardText = Button_Ads.transform.FindChild("Reward").GetComponentInChildren<TextMesh>();
		m_AdsRewardText.GetComponent<MeshRenderer>().sortingOrder = 105;
		m_AdsRewardText.text = "+20";
		
		Button_Gift = CanvasButton.FindChild("Button_Gift").gameObject;
		m_GiftCostText = Button_Gift.transform.FindChild("Reward").GetComponentInChildren<TextMesh>();
		m_GiftCostText.GetComponent<MeshRenderer>().sortingOrder = 105;
		// Only the first gift shows the localized m_strings label; later gifts show the cost -80.
		if(M_GameData.GetInstance().IfIsFirstGift())
		{
			m_GiftCostText.text = m_strings[(int)Single.GetInstance().CheckGameLanguage()];
		}
		else
		{
			m_GiftCostText.text = "-80";
		}

		moveIn();
    }
	void moveIn()
	{
		// Each showing resets what a previous MoveOut changed: isOut, the title colour, the
		// curtain alpha and the score colours.
		isOut = false;
		Single.GetInstance().ScreenZoomIn();
        FailText.GetComponent<Image>().color =Color.white;
		StartCoroutine(ButtonMoveIn(Button_Replay,M_Functions.Button_MoveIn_Child));
		// At most one reward button shows: ads when ready, otherwise the gift when ready,
		// otherwise neither.
		if(GameMaster.instance.IfAdsReady())
		{
			Button_Ads.SetActive(true);
			isAdsButtonOut = false;
			StartCoroutine(ButtonMoveIn(Button_Ads,M_Functions.Button_MoveIn_Child_Ads));
			Button_Gift.SetActive(false);
		}
		else
		{
			Button_Ads.SetActive(false);
			if(GameMaster.instance.IfGiftReady())
			{
				Button_Gift.SetActive(true);
				isGiftButtonOut = false;
				StartCoroutine(ButtonMoveIn(Button_Gift,M_Functions.Button_MoveIn_Child_Ads));
			}
			else
				Button_Gift.SetActive(false);
		}
		StartCoroutine(ButtonMoveIn(Button_Back,M_Functions.Tag_MoveIn));
        
		iTween.FadeFrom(FailText,iTween.Hash("a",0,"easetype",iTween.EaseType.easeInOutBack,"time",1f));
        FailCurtain.transform.FindChild("Image").GetComponent<Image>().color = m_CurtainColor;
		iTween.FadeFrom(FailCurtain,iTween.Hash("a",0,"time",0.8f));
		
		m_ButtonCollider.enabled = true;
		Text_BestScore.color = ColorBestScore;
		Text_BestScoreT.color = ColorBestScore;
		iTween.FadeFrom(Text_BestScore.gameObject,0f,1f);
        TryShowNewProperty();
		StartCoroutine(CheckNewScore());

		GameMaster.instance.SetButtonLock(false,0.8f);
    }
	IEnumerator CheckNewScore()
	{
		// The curtain raycaster blocks input only while a new-score animation plays; otherwise it
		// is turned off at once.
		m_failCurtainRaycaster.enabled = true; 
		// For a new score, the plain best-score text is cleared. After 0.5 s the NewScore prefab
		// is spawned under the title, rotated 90° about x, offset -18 and scaled 1.1, and its
		// handlers drive the rest.
		if(GameMaster.instance.CheckIsNewScore())
		{
			Text_BestScore.text = string.Empty;
			Text_BestScoreT.text = string.Empty;
			GameMaster.instance.ShowNewHighScore();
			yield return new WaitForSeconds(0.5f);
			AudioManager.GetInstance().PlayAudio_ShowNewScore();
			m_newScore = Instantiate(NewScore,Vector2.zero,Quaternion.Euler(90f,0f,0f)) as GameObject;
			m_newScore.transform.SetParent(FailText.transform);
			m_newScore.transform.localPosition = new Vector3(-18f,0f,0f);
			m_newScore.transform.localScale = Vector3.one*1.1f;
			m_newScoreAnimation = m_newScore.GetComponent<SkeletonAnimation>();
			m_newScoreAnimation.state.End +=M_newScoreAnimation_state_End;
			m_newScoreAnimation.state.Event +=M_newScoreAnimation_state_Event;
		}
		else
		{
			m_failCurtainRaycaster.enabled = false;
		}
		yield return 0;
	}

	void M_newScoreAnimation_state_Event (Spine.AnimationState state, int trackIndex, Spine.Event e)
	{
		switch(e.ToString())
		{
		// At "XJL_RC" the title becomes sprite 2 and the curtain stops blocking input, before
		// "XJL" itself ends.
		case "XJL_RC":
			ShowNewScoreUI();
			break;
		case "ZD":
			Single.GetInstance().ShakeCreen();
			break;
		}
	}

	void ShowNewScoreUI()
	{
		m_failCurtainRaycaster.enabled = false;
		iTween.Stop(FailText);
		FailText.GetComponent<Image>().sprite = m_FailTexts[2];
		iTween.FadeFrom(FailText,0f,0.5f);
		Text_BestScore.text = string.Empty;
		Text_BestScoreT.text = string.Empty;
	}

	SkeletonAnimation m_newScoreAnimation;
	void M_newScoreAnimation_state_End (Spine.AnimationState state , int trackIndex)
	{
		// When "XJL" ends, the prefab loops "XH" on track 1. When MoveOut's "TC" on track 2 ends,
		// the prefab is destroyed.
		if(state.GetCurrent(trackIndex).ToString()=="XJL")
		{
			m_failCurtainRaycaster.enabled = false;
			state.SetAnimation(1,"XH",true);
		}
		else if(state.GetCurrent(trackIndex).ToString()=="TC")
		{
			Destroy(m_newScore);
		}
	}

    bool isOut;
	GameObject m_newScore;
	public void MoveOut()
    {
        isOut = true;
		// An inactive object cannot start coroutines, so in that case only isOut is set.
		if(this.gameObject.activeInHierarchy)
		{
			if(m_newScoreAnimation!=null)
			{
				m_newScoreAnimation.state.SetAnimation(2,"TC",false);
			}
			StartCoroutine(ButtonMoveOut(Button_Replay,M_Functions.Button_MoveOut_Child));
			// Buttons whose exit RefreshButtonAds or GiftButtonMoveOut already began are skipped,
			// and each leaving reward text is cleared at once.
			if(Button_Ads.activeInHierarchy && !isAdsButtonOut)
			{
				StartCoroutine(ButtonMoveOut(Button_Ads,M_Functions.Button_MoveOut_Child_Ads));
				m_AdsRewardText.text = string.Empty;
				isAdsButtonOut = true;
			}
			if(Button_Gift.activeInHierarchy && !isGiftButtonOut)
			{
				StartCoroutine(ButtonMoveOut(Button_Gift,M_Functions.Button_MoveOut_Child_Ads));
				m_GiftCostText.text = string.Empty;
				isGiftButtonOut = true;
			}
			StartCoroutine(ButtonMoveOut(Button_Back,M_Functions.Tag_MoveOut));
			StartCoroutine(TextsMoveOut());

			m_ButtonCollider.enabled = false;
			iTween.FadeTo(Text_BestScore.gameObject,0f,0.5f);
		}
	}
	/// <summary>
	/// Hides the button and waits a random 0 to 0.3 s so buttons arrive staggered. It then
	/// reactivates it and waits one frame before playing the clip once. Ads and gift buttons switch
	/// to a looping shake 0.67 s later.
	/// </summary>
	IEnumerator ButtonMoveIn(GameObject m_Button, string AnimName)
    {
        Animation m_Aniamtion = m_Button.GetComponent<Animation>();
        m_Button.SetActive(false);
		yield return new WaitForSeconds(UnityEngine.Random.Range(0f,0.3f));
        m_Button.SetActive(true);
        yield return 0;
        m_Aniamtion.Play(AnimName);
        m_Aniamtion.wrapMode = WrapMode.Once;

		if(m_Button==Button_Ads || m_Button==Button_Gift)
		{
			yield return new WaitForSeconds(0.67f);
			m_Aniamtion.Play(M_Functions.Button_Ads_Shake);
			m_Aniamtion.wrapMode = WrapMode.Loop;
		}
    }
	/// <summary>
	/// Plays the exit clip after a random 0 to 0.3 s delay and deactivates the button 0.8 s later;
	/// callers set the Out flags.
	/// </summary>
	IEnumerator ButtonMoveOut(GameObject m_Button, string AnimName)
    {
        Animation m_Aniamtion = m_Button.GetComponent<Animation>();
        yield return new WaitForSeconds(UnityEngine.Random.Range(0f,0.3f));
        m_Aniamtion.Play(AnimName);
        m_Aniamtion.wrapMode = WrapMode.Once;
        yield return new WaitForSeconds(0.8f);
		m_Aniamtion.gameObject.SetActive(false);
    }
	
	IEnumerator TextsMoveOut()
	{
        // The unlock image is faded only if TryShowNewProperty turned it on.
        if (Image_NewProperty.activeInHierarchy) 
		{
			iTween.FadeTo(Image_NewProperty, iTween.Hash("a", 0,"time", 0.4f));
		}
		iTween.FadeTo(FailText,iTween.Hash("a", 0,"time",0.4f));

		iTween.FadeTo(FailCurtain, iTween.Hash("a", 0,"time", 0.4f));
        // After 1.2 s, the remaining tweens on the screen and its children are stopped and the
        // object is deactivated, which runs OnDisable.
        yield return new WaitForSeconds(1.2f);
		iTween.Stop(this.gameObject,true);
		this.gameObject.SetActive(false);
	}

    void TryShowNewProperty()
    {
        // The unlock shows only outside survival mode, and only when the current level is at least
        // the max level. The listed levels pick an index into GameMaster's NewProperties, for
        // example level 14 gives index 4; any other level hides the image.
        if (M_GameData.GetInstance().GetThisLevel() < M_GameData.GetInstance().GetMaxLevel()
            || GameMaster.instance.isSurvivalMod)
        {
            return;
        }
        isNewPropertyShow = true;
        switch (M_GameData.GetInstance().GetThisLevel())
        {
            case 3:
                PropertyIndex = 0;
                break;
            case 6:
                PropertyIndex = 1;
                break;
            case 9:
                PropertyIndex = 2;
                break;
            case 12:
                PropertyIndex = 3;
                break;
            case 14:
                PropertyIndex = 4;
                break;
            case 17:
                PropertyIndex = 5;
                break;
            case 19:
                PropertyIndex = 6;
                break;
            case 29:
                PropertyIndex = 7;
                break;
            case 39:
                PropertyIndex = 8;
                break;
            case 59:
                PropertyIndex = 9;
                break;
            case 69:
                PropertyIndex = 10;
                break;
            case 79:
                PropertyIndex = 11;
                break;
            case 89:
                PropertyIndex = 12;
                break;
            default:
                isNewPropertyShow = false;
                break;
        }
        Image_NewProperty.SetActive(isNewPropertyShow);
        if (isNewPropertyShow)
        {
            // Reset to opaque because a previous TextsMoveOut faded the image to 0.
            Image_NewProperty.GetComponent<Image>().color = Color.white;
            Image_NewProperty.GetComponent<Image>().sprite = m_NewProperties[PropertyIndex];
            iTween.FadeFrom(Image_NewProperty, iTween.Hash("a", 0, "time", 0.8f));
        }
    }
	IEnumerator waitToShowGift()
	{
		yield return new WaitForSeconds(0.4f);
		// isOut covers the case where MoveOut started during the 0.4 s wait.
		if(!isOut)
		{
		if(GameMaster.instance.IfGiftReady())
		{
			Button_Gift.SetActive(true);
			isGiftButtonOut = false;
			StartCoroutine(ButtonMoveIn(Button_Gift,M_Functions.Button_MoveIn_Child_Ads));
		}
		else
		{
			Button_Gift.SetActive(false);
		}
		}
	}
	public void RefreshButtonAds()
	{
		if(!this.gameObject.activeInHierarchy)
		{
			return;
		}
		// Acts only when the ads button is showing and ads have stopped being ready. The gift
		// button is then offered in its place 0.4 s later, following the same rule as moveIn.
		if(Button_Ads.activeInHierarchy &&!GameMaster.instance.IfAdsReady())
		{
			StartCoroutine(ButtonMoveOut(Button_Ads,M_Functions.Button_MoveOut_Child_Ads));
			m_AdsRewardText.text = string.Empty;
			isAdsButtonOut = true;
			StartCoroutine(waitToShowGift());
		}
	}
	public void GiftButtonMoveOut()
	{
		// Starts the exit without checking state, and sets the flag so a later MoveOut skips the
		// gift button.
		StartCoroutine(ButtonMoveOut(Button_Gift,M_Functions.Button_MoveOut_Child_Ads));
		m_GiftCostText.text = string.Empty;
		isGiftButtonOut = true;
	}
}
