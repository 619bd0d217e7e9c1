/*
 * Runs a Spine-animated trap from entry to exit. Its collider stays off until the "RC" entry
 * animation ends, and the "si" event turns it off again. The end of the "TC" exit animation
 * destroys the object. Update counts down a random 2.5 to 5 s lifetime and then calls MoveOut,
 * except on level 1, where the end of "RC" instead drives the guide through the trap maker.
 */
using UnityEngine;
using Spine;

public class TrapManager : MonoBehaviour 
{
    SkeletonAnimation m_animation;

    float liveTime;

    SphereCollider m_collider;


    bool isPause;
    bool isEnd;

    public SkeletonDataAsset m_AnimData;


		void Start () 
    {
        m_collider = GetComponent<SphereCollider>();
        m_collider.enabled = false;
        m_animation = GetComponent<SkeletonAnimation>();
        // Survival mode swaps the skeleton data and widens the hit radius to 55.
        if (GameMaster.instance.isSurvivalMod)
        {
            m_animation.skeletonDataAsset = m_AnimData;
            m_animation.Reset();
            m_collider.radius = 55;
        }
        m_animation.state.End += state_End;
        m_animation.state.Event += M_animation_state_Event;
        liveTime = UnityEngine.Random.Range(2.5f, 5);
        // On the first level, the lifetime is made long enough that the timer does not end it.
        if (GameValues.IsFirstLevel)
            liveTime = 10000;
    }

    void M_animation_state_Event(Spine.AnimationState state, int trackIndex, Spine.Event e)
    {
        if (e.ToString() == "si")
        {
            m_collider.enabled = false;
        }
    }

    void state_End(Spine.AnimationState state, int trackIndex)
    {
        if (state.GetCurrent(trackIndex).ToString() == "RC")
        {
            GetComponent<SphereCollider>().enabled = true;
            // On level 1, a guide retry removes the trap and lets trap making resume; otherwise
            // trap making is held and guide step 2 is started.
            if (M_GameData.GetInstance().GetThisLevel() == 1)
            {
                if (GameMaster.instance.isGuideRetry)
                {
                    Destroy(gameObject);
                    GameMaster.instance.m_trapMaker.SetLevelPause(false);
                }
                else
                {
                    GameMaster.instance.m_trapMaker.SetLevelPause(true);
                    GameMaster.instance.TryGuide(2, 0);
                }
            }
        }
        if (state.GetCurrent(trackIndex).ToString() == "TC")
        {
            Destroy(gameObject);
        }
    }
    void Update()
    {
        if (isPause||isEnd)
            return;
        liveTime -= Time.deltaTime;
        if (liveTime < 0&&M_GameData.GetInstance().GetThisLevel()!=1)
        {
            MoveOut();
        }
    }

    /// <summary>
    /// isEnd makes repeat calls do nothing. A pause is cleared so the exit animation can run, and
    /// "TC" plays on track 2; its end destroys the object.
    /// </summary>
    public void MoveOut()
    {
        if (isEnd)
            return;
        if (isPause)
        {
            isPause = false;
            m_animation.timeScale = 1;
        }
        isEnd = true;
        m_animation.state.SetAnimation(2, "TC", false);
        liveTime = 100;
    }


    void OnTriggerEnter(Collider other)
    {
        // Touching another object tagged Trap destroys this one.
        if (other.tag.CompareTo("Trap") == 0)
        {
            Destroy(gameObject);
        }
    }
    void OnDestroy()
    {
        m_animation.state.End -= state_End;
        iTween.Stop(gameObject, true);
    }


    public void SetPauseGame(bool isPauseGame)
    {
        isPause = isPauseGame;
        if (isPauseGame)
        {
            m_animation.timeScale = 0;
        }
        else
        {
            m_animation.timeScale = 1;
        }
    }



}
