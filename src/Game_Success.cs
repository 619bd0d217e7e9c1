/*
 * Runs the level-complete panel. LevelComplete caches the child buttons, texts and fireworks, sets
 * their starting state, then calls moveIn. moveIn animates everything in and offers at most one of
 * the ad button and the gift button; the ad button wins when an ad is ready. MoveOut reverses
 * this, and TextsMoveOut finally deactivates the whole panel. RefreshButtonAds pulls the ad button
 * when no ad is ready any more and swaps in the gift button. The flags isOut, isAdsButtonOut and
 * isGiftButtonOut are shared by these coroutines so a button is not moved out twice and the gift
 * button does not return once the panel is leaving.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class Game_Success : MonoBehaviour {
    /// <summary>
    /// Label for the first, free gift, indexed by the int value of CheckGameLanguage; a value
    /// outside 0 to 2 would throw in LevelComplete.
    /// </summary>
    string[] m_strings = {
			"Free",
			"免费",
			"免費"
		};

    Transform m_transform;
    GameObject Image_NewProperty;
    GameObject SuccessBar;
    GameObject Button_Ads;//看广告
    GameObject Button_Gift = null;//买道具

    GameObject Button_Play;
    GameObject Button_Back;
    Text Text_Info;
    SphereCollider m_ButtonCollider;
    SkeletonAnimation m_FireWorksAnimation;
    Sprite[] m_NewProperties;
    /// <summary>
    /// Set once a button has started moving out, so MoveOut and RefreshButtonAds do not replay its
    /// exit or clear its text again; moveIn and waitToShowGift reset them when the button comes
    /// back.
    /// </summary>
    bool isAdsButtonOut = false;
    bool isGiftButtonOut = false;

    bool isNewPropertyShow;
    int PropertyIndex;

    TextMesh m_GiftCostText;
    TextMesh m_AdsRewardText;

    /// <summary>
    /// Shows the ad banner while the panel is active; OnDisable makes the same two checks before
    /// hiding it.
    /// </summary>
    void OnEnable() {
        //玩CG不显示广告条
        if (CGManager.rwIsCgState == true) {
            return;
        }
        if (!M_GameData.GetInstance().GetIsNoads()) {
            Glb<Aux_UnityAndroid>.Inst.showAdBanner(true, true);
        }
    }

    void OnDisable() {
        //玩CG不显示广告条
        if (CGManager.rwIsCgState == true) {
            return;
        }
        if (!M_GameData.GetInstance().GetIsNoads()) {
            Glb<Aux_UnityAndroid>.Inst.showAdBanner(false, true);
        }
    }

    /// <summary>
    /// Call each time a level is cleared, before MoveOut. It finds all children again on every
    /// call, so it does not depend on Awake or Start; level only feeds the info text.
    /// </summary>
    public void LevelComplete(int level) {
        m_transform = transform;

        var m_ButtonTranfrom = m_transform.FindChild("Canvas_Button");
        Button_Play = m_ButtonTranfrom.FindChild("Button_Play").gameObject;

        Button_Ads = m_ButtonTranfrom.FindChild("Button_Ads").gameObject;
        m_AdsRewardText = Button_Ads.transform.FindChild("Reward").GetComponentInChildren<TextMesh>();
        m_AdsRewardText.GetComponent<MeshRenderer>().sortingOrder = 105;
        m_AdsRewardText.text = "+20";


        Button_Gift = m_ButtonTranfrom.FindChild("Button_Gift").gameObject;
        m_GiftCostText = Button_Gift.transform.FindChild("Reward").GetComponentInChildren<TextMesh>();
        m_GiftCostText.GetComponent<MeshRenderer>().sortingOrder = 105;
        // The first gift is labelled free in the player's language, and any later gift shows its
        // cost of 80.
        if (M_GameData.GetInstance().IfIsFirstGift()) {
            m_GiftCostText.text = m_strings[(int)Single.GetInstance().CheckGameLanguage()];
        }
        else {
            m_GiftCostText.text = "-80";
        }


        // Starting visibility: with an ad ready only the ad button stays, and with none the gift
        // button stays only if a gift is ready. moveIn checks again when it animates them in.
        if (!GameMaster.instance.IfAdsReady()) {
            Button_Ads.SetActive(false);

            if (!GameMaster.instance.IfGiftReady()) {//没有视频有没有免费
                Button_Gift.SetActive(false);
            }
        }
        else {
            Button_Gift.SetActive(false);
        }

        m_ButtonCollider = Button_Play.GetComponent<SphereCollider>();

        Button_Back = m_ButtonTranfrom.FindChild("Button_Back").gameObject;

        var m_TextsTranfrom = m_transform.FindChild("Canvas_Text");
        SuccessBar = m_TextsTranfrom.FindChild("Image_BarShadow").gameObject;
        Color m_temp = SuccessBar.GetComponent<Image>().color;
        // Alpha starts at 0 so the FadeTo to 1 in moveIn fades the bar in.
        m_temp.a = 0f;
        SuccessBar.GetComponent<Image>().color = m_temp;


        Text_Info = SuccessBar.transform.FindChild("Text_Info").GetComponent<Text>();
        Text_Info.text = "Level " + level + " cleared";

        m_FireWorksAnimation = m_ButtonTranfrom.FindChild("Fireworks").GetComponent<SkeletonAnimation>();

        m_NewProperties = GameMaster.instance.NewProperties;
        Image_NewProperty = m_TextsTranfrom.FindChild("NewProperty").gameObject;
        Image_NewProperty.SetActive(false);

        moveIn();
    }

    /// <summary>
    /// Clears isOut so a waitToShowGift started later can still show the gift button, then starts
    /// each button's entry coroutine; they run in parallel.
    /// </summary>
    void moveIn() {
        isOut = false;
        Single.GetInstance().ScreenZoomIn();

        StartCoroutine(ButtonMoveIn(Button_Play, M_Functions.Button_MoveIn_Child));

        if (GameMaster.instance.IfAdsReady()) {
            Button_Ads.SetActive(true);
            isAdsButtonOut = false;
            StartCoroutine(ButtonMoveIn(Button_Ads, M_Functions.Button_MoveIn_Child_Ads));
        }
        else {
            Button_Ads.SetActive(false);

            if (GameMaster.instance.IfGiftReady()) {
                Button_Gift.SetActive(true);
                isGiftButtonOut = false;
                StartCoroutine(ButtonMoveIn(Button_Gift, M_Functions.Button_MoveIn_Child_Ads));
            }
            else {
                Button_Gift.SetActive(false);
            }
        }

        StartCoroutine(ButtonMoveIn(Button_Back, M_Functions.Tag_MoveIn));

        iTween.FadeTo(SuccessBar, iTween.Hash("a", 1, "easetype", iTween.EaseType.easeInOutBack, "time", 2f));

        // Enabled here and disabled in MoveOut, so the play button only takes clicks while the
        // panel is shown.
        m_ButtonCollider.enabled = true;

        m_FireWorksAnimation.state.SetAnimation(0, "animation", false);

        AudioManager.GetInstance().PlaySuccessMusic();

        TryShowNewProperty();
        GameMaster.instance.SetButtonLock(false, 0.8f);
    }


    bool isOut = false;

    /// <summary>
    /// Coroutines cannot start on an inactive object, so an already hidden panel is left alone;
    /// isOut is still set so a pending waitToShowGift will not bring the gift button back.
    /// </summary>
    public void MoveOut() {
        isOut = true;
        if (gameObject.activeInHierarchy) {
            StartCoroutine(ButtonMoveOut(Button_Play, M_Functions.Button_MoveOut_Child));

            if (Button_Ads.activeInHierarchy && isAdsButtonOut == false) {
                StartCoroutine(ButtonMoveOut(Button_Ads, M_Functions.Button_MoveOut_Child_Ads));
                m_AdsRewardText.text = string.Empty;
                isAdsButtonOut = true;
            }

            if (Button_Gift.activeInHierarchy && isGiftButtonOut == false) {
                StartCoroutine(ButtonMoveOut(Button_Gift, M_Functions.Button_MoveOut_Child_Ads));
                m_GiftCostText.text = string.Empty;
                isGiftButtonOut = true;
            }

            StartCoroutine(ButtonMoveOut(Button_Back, M_Functions.Tag_MoveOut));
            StartCoroutine(TextsMoveOut());

            m_ButtonCollider.enabled = false;
        }
    }

    /// <summary>
    /// Hides the button and waits a random 0 to 0.3 seconds so buttons arrive staggered. It
    /// re-enables the button and waits one frame before playing the entry clip once. Ad and gift
    /// buttons switch 0.67 seconds later to a looping ping-pong shake.
    /// </summary>
    IEnumerator ButtonMoveIn(GameObject m_Button, string AnimName) {
        Animation m_Aniamtion = m_Button.GetComponent<Animation>();
        m_Button.SetActive(false);
        yield return new WaitForSeconds(Random.Range(0f, 0.3f));
        m_Button.SetActive(true);
        yield return 0;
        m_Aniamtion.Play(AnimName);
        m_Aniamtion.wrapMode = WrapMode.Once;

        if (m_Button == Button_Ads || m_Button == Button_Gift) {
            yield return new WaitForSeconds(0.67f);
            m_Aniamtion.Play(M_Functions.Button_Ads_Shake);
            m_Aniamtion.wrapMode = WrapMode.PingPong;
        }
    }

    /// <summary>
    /// Uses the same random stagger, plays the exit clip once and deactivates the button 0.8
    /// seconds after the clip starts.
    /// </summary>
    IEnumerator ButtonMoveOut(GameObject m_Button, string AnimName) {
        Animation m_Aniamtion = m_Button.GetComponent<Animation>();
        yield return new WaitForSeconds(Random.Range(0f, 0.3f));
        m_Aniamtion.Play(AnimName);
        m_Aniamtion.wrapMode = WrapMode.Once;

        yield return new WaitForSeconds(0.8f);
        m_Aniamtion.gameObject.SetActive(false);
    }

    /// <summary>
    /// Fades the new-property image (if shown) and the success bar to alpha 0 over 0.6 seconds.
    /// After 1.2 seconds it stops any tween still running on the panel or its children and
    /// deactivates the panel, which also runs OnDisable.
    /// </summary>
    IEnumerator TextsMoveOut() {
        if (Image_NewProperty.activeInHierarchy) {
            iTween.FadeTo(Image_NewProperty, iTween.Hash("a", 0, "time", 0.6f));
        }

        iTween.FadeTo(SuccessBar, iTween.Hash("a", 0, "time", 0.6f));
        yield return new WaitForSeconds(1.2f);
        iTween.Stop(gameObject, true);
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Shows a reward image only when GetThisLevel is not below the saved max level and survival
    /// mode is off, so replaying an older level shows nothing. For example, GetThisLevel 14 selects
    /// m_NewProperties[4], while 15 falls to default and keeps the image hidden.
    /// </summary>
    void TryShowNewProperty() {
        if (M_GameData.GetInstance().GetThisLevel() < M_GameData.GetInstance().GetMaxLevel() ||
            GameMaster.instance.isSurvivalMod) {
            return;
        }

        isNewPropertyShow = true;

        switch (M_GameData.GetInstance().GetThisLevel()) {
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

        if (isNewPropertyShow) {
            // The colour is reset to opaque white because TextsMoveOut faded it to alpha 0 last
            // time; FadeFrom then animates the alpha from 0 up to this value.
            Image_NewProperty.GetComponent<Image>().color = Color.white;
            Image_NewProperty.GetComponent<Image>().sprite = m_NewProperties[PropertyIndex];
            iTween.FadeFrom(Image_NewProperty, iTween.Hash("a", 0, "time", 0.8f));
        }
    }

    /// <summary>
    /// Acts only while the panel is active and the ad button is showing with no ad ready. It sets
    /// isAdsButtonOut so MoveOut will not move the button out again.
    /// </summary>
    public void RefreshButtonAds() {
        if (!gameObject.activeInHierarchy) {
            return;
        }

        if (Button_Ads.activeInHierarchy && !GameMaster.instance.IfAdsReady()) {
            StartCoroutine(ButtonMoveOut(Button_Ads, M_Functions.Button_MoveOut_Child_Ads));
            m_AdsRewardText.text = string.Empty;
            isAdsButtonOut = true;
            StartCoroutine(waitToShowGift());
        }
    }

    /// <summary>
    /// Waits 0.4 seconds while the ad button leaves, then shows the gift button in its place,
    /// unless the panel has started moving out in the meantime.
    /// </summary>
    IEnumerator waitToShowGift() {
        yield return new WaitForSeconds(0.4f);

        if (!isOut) {
            if (GameMaster.instance.IfGiftReady()) {
                Button_Gift.SetActive(true);
                isGiftButtonOut = false;
                StartCoroutine(ButtonMoveIn(Button_Gift, M_Functions.Button_MoveIn_Child_Ads));
            }
            else {
                Button_Gift.SetActive(false);
            }

        }
    }


    /// <summary>
    /// Moves the gift button out without checking the flag; setting isGiftButtonOut afterwards
    /// stops MoveOut from repeating the exit.
    /// </summary>
    public void GiftButtonMoveOut() {
        StartCoroutine(ButtonMoveOut(Button_Gift, M_Functions.Button_MoveOut_Child_Ads));
        m_GiftCostText.text = string.Empty;
        isGiftButtonOut = true;
    }
}
