/*
 * Runs a Spine-animated trap whose collider the "SH" and "SH_NO" animation events switch on and
 * off. After the "RC" entry animation it loops "XH". After a random 6 to 8 s, WaitToMoveOut calls
 * MoveOut, which plays "TC" once, and the end of "TC" destroys the object.
 */
using UnityEngine;
using System.Collections;
using Spine;

public class TrapPencialManager : MonoBehaviour {

    float liveTime;
    SkeletonAnimation m_animation;
    Collider m_collider;
    bool isMoveOut;

	void Start () {
        m_animation = GetComponent<SkeletonAnimation>();
        liveTime = UnityEngine.Random.Range(6f,8f);

        m_animation.state.End += state_End;
        m_animation.state.Event += M_animation_state_Event;
        m_collider = GetComponent<CapsuleCollider>();
        m_collider.enabled = false;
        StartCoroutine(WaitToMoveOut());

	}

    void M_animation_state_Event(Spine.AnimationState state, int trackIndex, Spine.Event e)
    {
        switch (e.ToString())
        { 
        case "SH":
            m_collider.enabled = true;
                break;
        case "SH_NO":
            m_collider.enabled = false;
                break;
        }
    }

    void state_End(Spine.AnimationState state, int trackIndex)
    {
        if (state.GetCurrent(trackIndex) + string.Empty == "RC")
        {
            m_animation.state.SetAnimation(1, "XH", true);
        }
        if (state.GetCurrent(trackIndex) + string.Empty == "TC")
        {
            Destroy(gameObject);
        }
    }
    
    public void MoveOut()
    {
        // isMoveOut stops a second call from restarting the exit animation.
        if (!isMoveOut)
        {
            isMoveOut = true;
            m_animation.state.SetAnimation(2, "TC", false);
        }
    }

    IEnumerator WaitToMoveOut()
    {
        yield return new WaitForSeconds(liveTime);
        if (!isMoveOut)
        {
            MoveOut();
        }
    }
    void OnDestroy()
    {
        m_animation.state.End -= state_End;
    }
}
