/*
 * Runs a car trap that the player can ride for a limited time. It enters with "ruchang", loops
 * "xunhuan" with its collider on, and leaves with "tuichang", whose end destroys it. Update counts
 * RadeTime down and calls MoveOut at zero: 8 s for an unridden car, reset to 6 s by RadeCar and
 * BatteryMoveIn. While riding, an energy bar shrinks with the remaining time, next to a battery
 * animation.
 */
using UnityEngine;
using UnityEngine.UI;

public class Trap_Car : MonoBehaviour {


    Transform m_transform;

    SkeletonAnimation m_CarAnimation;
    SkeletonAnimation m_BatteryAnimation;

    BoxCollider m_collider;

    bool isRading;
    bool isOut;
    bool isRed;
    private float Energy_G_Width;
    RectTransform m_RectEnergy_G;
    Vector3 m_RectTemp;

    public Sprite m_ReaEnergy;

    BoneFollower m_bone;


    bool isPause;

    GameObject m_Energy;
    GameObject m_Energy_G;

    float RadeTime = 8;
    const float RealTime = 6;
	void Start () {
        m_transform = transform;
        m_Energy = m_transform.FindChild("Energy").gameObject;
        m_Energy_G = m_Energy.transform.FindChild("Energy_G").gameObject;
        m_RectEnergy_G = m_Energy_G.GetComponent<RectTransform>();
        Energy_G_Width = m_RectEnergy_G.sizeDelta.x;
        // The energy bar stays hidden and the battery frozen at TimeScale 0 until BatteryMoveIn
        // starts them.
        m_Energy.SetActive(false);

        m_CarAnimation = GetComponent<SkeletonAnimation>();
        m_CarAnimation.state.End += M_CarAnimation_state_End;

        m_BatteryAnimation = m_transform.FindChild("Battery").GetComponent<SkeletonAnimation>();
        m_BatteryAnimation.state.End += M_BatteryAnimation_state_End;
        m_BatteryAnimation.state.TimeScale = 0;

        m_collider = GetComponent<BoxCollider>();
        m_collider.enabled = false;
    }

    void M_BatteryAnimation_state_End(Spine.AnimationState state, int trackIndex)
    {
        switch (state.GetCurrent(trackIndex).ToString())
        { 
        case "RC":
            state.SetAnimation(1, "XH", true);
                break;
        case "TC":
            m_BatteryAnimation.gameObject.SetActive(false);
            m_Energy.SetActive(false);
            break;
        }
    }

    void Update()
    {
        // Pausing stops only the countdown; once MoveOut has run, nothing here runs again.
        if (isOut||isPause)
            return;
        RadeTime -= Time.deltaTime;
        if (RadeTime < 0)
            MoveOut();
        if (isRading)
        {
            m_RectTemp = m_RectEnergy_G.sizeDelta;
            // The bar width follows the remaining time over 6 s, clamped to the full width: with a
            // width of 100, 3 s left gives 50, while 8 s left would give 133, clamped to 100.
            m_RectTemp.x =  Energy_G_Width * RadeTime/RealTime;
            if (m_RectTemp.x > Energy_G_Width)
            {
                m_RectTemp.x = Energy_G_Width;
            }
            else if(m_RectTemp.x < 0)
            {
                m_RectTemp.x = 0;
                MoveOut();
            }
            m_RectEnergy_G.sizeDelta = m_RectTemp;

            // Once the bar drops below 20 units, it turns red, the low-energy sound starts and the
            // battery switches to its "XH2" loop, a single time.
            if (!isRed && m_RectTemp.x < 20)//电量提示
            {
                isRed = true;
                AudioManager.GetInstance().PlayAudio_EnergyLow();
                m_Energy_G.GetComponent<Image>().sprite = m_ReaEnergy;
                m_BatteryAnimation.state.SetAnimation(2, "XH2", true);
            }

        }
    }


    void M_CarAnimation_state_End(Spine.AnimationState state, int trackIndex)
    {
        switch (state.GetCurrent(trackIndex).ToString())
        {
            case "ruchang":
                state.SetAnimation(1, "xunhuan", true);
                m_collider.enabled = true;
                break;
            case "tuichang":
                AudioManager.GetInstance().StopAudio_RadeCar();
                AudioManager.GetInstance().StopAudio_EnergyLow();
                {
                    iTween.Stop(gameObject, true);
                    Destroy(gameObject);
                }
                break;

        }
    }

    /// <summary>
    /// Starts the ride: through a BoneFollower the car follows the root bone of the given skeleton,
    /// plays its ridden loop, reverses the role and is tagged CarWeapon, and the time left is reset
    /// to 6 s.
    /// </summary>
    public void RadeCar(SkeletonRenderer m_skeletonRenderer)
    {
        if (isOut)
            return;
        Destroy(m_transform.FindChild("Cube").gameObject);
        AudioManager.GetInstance().PlayAudio_RadeCar();
        m_CarAnimation.state.SetAnimation(2, "xunhuan_ren", true);
        GameMaster.instance.setRoleRevese(true);
        RadeTime = RealTime;
        m_bone = gameObject.AddComponent<BoneFollower>();
        m_bone.skeletonRenderer = m_skeletonRenderer;
        m_bone.boneName = "root";
        gameObject.tag = "CarWeapon";
    }

    public void BatteryMoveIn()
    {
        m_BatteryAnimation.state.TimeScale = 1;
        m_Energy.SetActive(true);
        iTween.FadeFrom(m_Energy_G, 0, 0.2f);
        RadeTime = RealTime;
        isRading = true;
    }
    /// <summary>
    /// isOut makes repeat calls do nothing. Disabling the bone follower stops the car from
    /// following the rider, the battery exit runs only if BatteryMoveIn had started the battery,
    /// and the role reversal is undone.
    /// </summary>
    public void MoveOut()
    {
        if (!isOut)
        {
            if (isPause)
            {
                isPause = false;
            }
            if (m_bone != null)
            {
                m_bone.enabled = false;
            }
            AudioManager.GetInstance().StopAudio_EnergyLow();
            AudioManager.GetInstance().StopAudio_RadeCar();

            m_CarAnimation.state.SetAnimation(3, "tuichang", false);
            m_collider.enabled = false;
            iTween.FadeTo(m_Energy, 0, 0.4f);
            if(m_BatteryAnimation.state.TimeScale!=0)
                m_BatteryAnimation.state.SetAnimation(3, "TC", false);
            isOut = true;
            isRading = false;
            GameMaster.instance.setRoleRevese(false);
        }
    }

    public void SetPauseGame(bool isPauseGame)
    {
        isPause = isPauseGame;
    }
}
