/*
 * Runs a pickup whose Spine events drive it. The object is reparented under GameMaster's parent
 * and its trigger stays off until the "luodi" event. On "qifei" it flies along a four-point iTween
 * path to the target set by InitLollipop, taking longer for far targets. A Player or CarWeapon
 * collider entering during play, with the player alive, grants protection and fire, plays CF and
 * starts focus, shake, curtain and skill audio. The end of CF or TC destroys the object, and
 * MoveOut plays TC to remove it unpicked.
 */
using UnityEngine;
using System.Collections;
using Spine.Unity;
using Spine;

public class LollipopManager : MonoBehaviour
{
    // 道具状态管理
    SkeletonAnimation m_animation;
    Collider m_collider;

    Transform m_transform;
    Vector3 m_DropPos = new Vector3(0, 70f, 0f);
    /// <summary>
    /// Target used when InitLollipop is not called before the "qifei" event.
    /// </summary>
    Vector3 m_FinalPos = new Vector3(0, 70, 0);

    private void Start()
    {
        m_transform = transform;

        m_animation = GetComponent<SkeletonAnimation>();
        m_animation.state.End += new Spine.AnimationState.StartEndDelegate(state_End);
        m_animation.state.Event += new Spine.AnimationState.EventDelegate(M_animation_state_Event);
        m_collider = GetComponent<SphereCollider>();
        m_collider.enabled = false;

        m_transform.SetParent(GameMaster.instance.transform.parent);
    }

    float timeScale = 1.0f;
    public void InitLollipop(Vector3 m_Pos)
    {
        m_FinalPos = m_Pos;

        // Distance is measured from the fixed point (0, 73, -380).
        float m_Distance = (m_FinalPos - new Vector3(0, 73, -380)).magnitude;

        // Beyond 400 units the speed factor grows with distance: 600 gives (600+400)/800 = 1.25,
        // and 400 or less keeps 1.0.
        if (m_Distance > 400)
            timeScale = (m_Distance + 400f) / 800f;
    }
    private void M_animation_state_Event(Spine.AnimationState state, int trackIndex, Spine.Event e)
    {
        switch (e.ToString())
        {
            case "qifei":
                {
                    StartCoroutine(Fly());

                    break;
                }
            case "luodi":
                {
                    m_collider.enabled = true;
                    break;
                }
            default:
                {
                    break;
                }
        }
    }

    IEnumerator Fly()
    {
        // Each Fly call multiplies the factor by 0.8, so 1.25 becomes 1.0; it also slows the Spine
        // animation by the same factor.
        timeScale *= 0.8f;
        m_animation.timeScale = timeScale;

        Vector3[] paths = new Vector3[4];
        paths[0] = m_transform.position;
        // paths[2] lies 90% of the way to the target, and paths[1] lies 80% of the way to
        // paths[2], pushed along z by a tenth of the z span. For example, start (0,70,0) and
        // target (0,70,100) give paths[2] z=90 and paths[1] z=72+9=81.
        paths[2] = (m_FinalPos * 9 + paths[0]) / 10;
        paths[1] = (paths[0] + paths[2] * 4) / 5 + new Vector3(0, 0, (paths[2].z - paths[0].z) / 10);
        paths[3] = m_FinalPos;

        // The move takes 0.931 s times the factor while the scale rises to 1.8 within 0.30 s. At
        // 0.46 s it shrinks back over 0.24 s, and the Spine speed returns to 1 at 0.70 s, all
        // scaled.
        iTween.MoveTo(gameObject, iTween.Hash("path", paths, "easetype", iTween.EaseType.easeInSine, "time", 0.931f * timeScale));
        iTween.ScaleTo(gameObject, iTween.Hash("x", 1.8f, "y", 1.8f, "z", 1.8f, "easetype", iTween.EaseType.easeInQuart, "time", 0.30f * timeScale));

        yield return new WaitForSeconds(0.46f * timeScale);

        iTween.ScaleTo(gameObject, iTween.Hash("x", 1.0f, "y", 1.0f, "z", 1.0f, "easetype", iTween.EaseType.easeOutQuart, "time", 0.24f * timeScale));

        yield return new WaitForSeconds(0.24f * timeScale);

        m_animation.timeScale = 1.0f;
    }

    private void state_End(Spine.AnimationState state, int trackIndex)
    {
        switch (state.GetCurrent(trackIndex).ToString())
        {
            case "RC":
                {
                    m_animation.state.SetAnimation(1, "XH", true);
                    break;
                }
            case "CF":
                {
                    Destroy(gameObject);
                    break;
                }
            case "TC":
                {
                    Destroy(gameObject);
                    break;
                }
            default:
                {
                    break;
                }
        }
    }

    #region 碰撞检测
    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player") || other.CompareTag("CarWeapon"))
        {
            StartCoroutine(SkillLaunch(other));

        }
    }
    IEnumerator SkillLaunch(Collider other)
    {
        // Checks at end of frame; when two triggers fire in one frame, the first disables the
        // collider, so the second finds it off and does nothing.
        yield return new WaitForEndOfFrame();

        if (m_collider.enabled && !GameMaster.instance.m_PlayerControl.isDead && GameMaster.instance.m_GameState == GameState.Playing)
        {
            // 开启道具保护状态
            GameMaster.instance.m_PlayerControl.PropProtect();

            // The end of CF on this track reaches state_End, which destroys the object.
            m_animation.state.SetAnimation(2, "CF", false);

            GameMaster.instance.m_CurrentPlayer.GetComponent<TouchControl>().SetFire();

            // Switching the trigger off here makes the pickup count once.
            m_collider.enabled = false;


            Single.GetInstance().ScreenFocus(other.transform.position);
            GameMaster.instance.SkillLaunchShake();
            GameMaster.instance.CreateSkillCurtain();

            AudioManager.GetInstance().PlaySkillMusic();
            AudioManager.GetInstance().GainProps();

            // Sorting order 150 draws the CF animation above renderers with a lower order.
            GetComponent<MeshRenderer>().sortingOrder = 150;
        }
    }

    #endregion
    // 隐藏道具（未被玩家拾取）
    public void MoveOut()
    {
        // The end of TC reaches state_End, which destroys the object.
        m_animation.state.SetAnimation(3, "TC", false);
        m_collider.enabled = false;
    }
    private void OnDestroy()
    {
        // Removes the End handler and stops this object's tweens before it goes away.
        m_animation.state.End -= state_End;
        iTween.Stop(gameObject, true);
    }
}
