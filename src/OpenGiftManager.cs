/*
 * Plays the gift-opening popup with two Spine animations and a UI panel moved by iTween. Start
 * hooks the animation callbacks, localises the texts, pauses the show animation and pushes the
 * panel 600 units back in z; initGift picks the prize sprite and makes it transparent. When the
 * box finishes "RC" it loops "XH" and accepts ScreenClick, which plays "TC" on the box. The
 * "wupin_RC" event then fades the prize in, resumes the show animation and brings the panel
 * forward. Use or Close plays "TC" on the show animation and sends the panel back, and the popup
 * is destroyed when that "TC" ends.
 */
using UnityEngine;
using UnityEngine.UI;

public class OpenGiftManager : MonoBehaviour {

    /// <summary>
    /// Row 0 is the use-button label and row 1 the description; columns are indexed by the int
    /// value of CheckGameLanguage.
    /// </summary>
    string[,] m_strings = new string[,] {
			{ "USE" , "穿上" , "穿上"},
            {"You can change your clothes in the shop" ,"您可以在shop中更换形象哦","您可以在shop中更換形象哦"}
		};

    Transform m_transform;
    GameObject m_UIs;
    Vector3 m_UIsOrigPos;
    SkeletonAnimation m_GiftOpenAnim;
    SkeletonAnimation m_GiftShowAnim;
    /// <summary>
    /// Set when the box finishes "RC" and cleared by the first ScreenClick, so the box opens only
    /// once.
    /// </summary>
    bool isReadyToClick;
    Image m_Gift;
    SuitPair m_SuitPair;

    public Sprite[] m_SpritesPart1;
    public Sprite[] m_SpritesPart2;
    public Sprite[] m_SpritesPart3;

    // Use this for initialization
    void Start() {
        m_transform = transform;
        m_GiftOpenAnim = m_transform.FindChild("GiftBoxAnim").GetComponent<SkeletonAnimation>();
        m_GiftOpenAnim.state.End += M_GiftOpenAnim_state_End;
        m_GiftOpenAnim.state.Event += M_GiftOpenAnim_state_Event;

        m_GiftShowAnim = m_transform.FindChild("GiftShowAnim").GetComponent<SkeletonAnimation>();
        m_GiftShowAnim.state.End += M_GiftShowAnim_state_End;

        m_UIs = m_transform.FindChild("UIs").gameObject;

        int m_Language = (int)Single.GetInstance().CheckGameLanguage();
        m_UIs.transform.FindChild("Text_Discribe").
            GetComponent<Text>().text = m_strings[1, m_Language];

        // Non-zero languages get font size 50 for the description.
        if (m_Language > 0) {
            m_UIs.transform.FindChild("Text_Discribe").
                GetComponent<Text>().fontSize = 50;
        }

        m_UIs.transform.FindChild("ButtonUse").
            GetComponentInChildren<Text>().text = m_strings[0, m_Language];

        // Paused until the "wupin_RC" event sets timeScale back to 1.
        m_GiftShowAnim.timeScale = 0;

        m_UIsOrigPos = m_UIs.transform.position;
        m_UIs.transform.position = m_UIsOrigPos + new Vector3(0, 0, -600);
    }

    private void M_GiftOpenAnim_state_Event(Spine.AnimationState state, int trackIndex, Spine.Event e) {
        if (e.ToString() == "wupin_RC") {
            iTween.FadeTo(m_Gift.gameObject, 1, 0.7f);
            m_GiftShowAnim.timeScale = 1;
            iTween.MoveTo(m_UIs, iTween.Hash("z", m_UIsOrigPos.z, "easetype", iTween.EaseType.easeInOutBack, "time", 0.8f));
        }
    }

    /// <summary>
    /// Sets m_transform itself so it does not depend on Start having run. The sprite index is
    /// SuitIndex - 2, lowered by one more when that is above 2: SuitIndex 3 gives 1 and SuitIndex 6
    /// gives 3. A Part outside 1 to 3 keeps the existing sprite.
    /// </summary>
    public void initGift(SuitPair m_suitPair) {
        m_transform = transform;
        this.m_SuitPair = m_suitPair;
        m_Gift = m_transform.FindChild("m_Gift").GetComponentInChildren<Image>();
        int spriteIndex = m_SuitPair.SuitIndex - 2;
        if (spriteIndex > 2) {
            spriteIndex -= 1;
        }

        switch (m_SuitPair.Part) {
            case 1:
                m_Gift.sprite = m_SpritesPart1[spriteIndex];
                break;
            case 2:
                m_Gift.sprite = m_SpritesPart2[spriteIndex];
                break;
            case 3:
                m_Gift.sprite = m_SpritesPart3[spriteIndex];
                break;
            default:
                break;
        }
        m_Gift.SetNativeSize();

        // Alpha 0 hides the prize until the FadeTo to 1 on the "wupin_RC" event.
        Color m_Temp = Color.white;
        m_Temp.a = 0;
        m_Gift.color = m_Temp;
    }

    /// <summary>
    /// Switches on the name of the entry ending on this track: "RC" arms the click and starts the
    /// shake sound, "TC" hides the box.
    /// </summary>
    private void M_GiftOpenAnim_state_End(Spine.AnimationState state, int trackIndex) {
        switch (state.GetCurrent(trackIndex).ToString()) {
            case "RC":
                isReadyToClick = true;
                state.SetAnimation(1, "XH", true);
                AudioManager.GetInstance().PlayerAudio_GiftShake();
                break;

            case "TC":
                m_GiftOpenAnim.gameObject.SetActive(false);
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// When the show animation's "TC" ends, running tweens on the popup and its children are
    /// stopped before the object is destroyed.
    /// </summary>
    private void M_GiftShowAnim_state_End(Spine.AnimationState state, int trackIndex) {
        switch (state.GetCurrent(trackIndex).ToString()) {
            case "RC":
                state.SetAnimation(1, "XH", true);
                break;

            case "TC":
                m_GiftShowAnim.gameObject.SetActive(false);
                iTween.Stop(gameObject, true);
                Destroy(gameObject);
                break;

            default:
                break;
        }
    }

    public void ScreenClick() {
        if (isReadyToClick) {
            isReadyToClick = false;
            m_GiftOpenAnim.state.SetAnimation(2, "TC", false);
            AudioManager.GetInstance().StopAudio_GiftShake();
            AudioManager.GetInstance().PlayerAudio_OpenGift();
        }
    }

    /// <summary>
    /// Set by whichever of Use or Close runs first, so the exit sequence runs once.
    /// </summary>
    bool isOut;

    /// <summary>
    /// Saves the prize as the worn item for its part and refreshes the player's skin, then runs the
    /// same exit as ClickButtonClose.
    /// </summary>
    public void ClickButtonUse() {
        if (!isOut) {
            isOut = true;
            AudioManager.GetInstance().PlayerAudio_UIButtonClick();
            M_GameData.GetInstance().SetUsedClothPartIndex(m_SuitPair.Part, m_SuitPair.SuitIndex);
            GameMaster.instance.m_PlayerControl.RefreshSkin();
            m_GiftShowAnim.state.SetAnimation(2, "TC", false);
            iTween.FadeTo(m_Gift.gameObject, 0, 0.7f);
            iTween.MoveTo(m_UIs, iTween.Hash("z", m_UIsOrigPos.z - 600, "easetype", iTween.EaseType.easeInOutBack, "time", 0.7f));
        }

    }

    public void ClickButtonClose() {
        if (!isOut) {
            isOut = true;
            AudioManager.GetInstance().PlayerAudio_UIButtonClick();
            m_GiftShowAnim.state.SetAnimation(2, "TC", false);
            iTween.FadeTo(m_Gift.gameObject, 0, 0.7f);
            iTween.MoveTo(m_UIs, iTween.Hash("z", m_UIsOrigPos.z - 600, "easetype", iTween.EaseType.easeInOutBack, "time", 0.7f));
        }
    }
}
