/*
 * Caches this object's Spine skeleton animation when it starts, and has a handler that branches on
 * the current animation of a given track.
 */
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

public class CurtainManager : MonoBehaviour
{
    //帷幕动画人物
    private SkeletonAnimation m_animation;
    void Start()
    {
        m_animation = this.GetComponent<SkeletonAnimation>();
    }

    void M_animation_state_End(Spine.AnimationState state, int trackIndex)
    {
        // The track's current entry is turned into a string and compared with the two animation
        // names.
        switch (state.GetCurrent(trackIndex).ToString())
        {
            case "bu_dakai":
                break;
            case "bu_guanbi":
                break;
        }
    }
}
