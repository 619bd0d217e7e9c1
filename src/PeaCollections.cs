/*
 * Chains Spine animations as each ends: after RC, XH loops on track 1; after JN, TC plays on track
 * 3. When TC ends, the object is deactivated, not destroyed, so its handler stays subscribed.
 */
using UnityEngine;
using Spine.Unity;

public class PeaCollections : MonoBehaviour
{
    private SkeletonAnimation m_animation;

    private void Start()
    {
        m_animation = GetComponent<SkeletonAnimation>();
        m_animation.state.End += new Spine.AnimationState.StartEndDelegate(M_animation_state_End);
    }

    private void M_animation_state_End(Spine.AnimationState state, int trackIndex)
    {
        switch (state.GetCurrent(trackIndex).ToString())
        {
            case "RC":
                {
                    state.SetAnimation(1, "XH", true);
                    break;
                }
            case "JN":
                {
                    state.SetAnimation(3, "TC", false);
                    break;
                }
            case "TC":
                {
                    gameObject.SetActive(false);
                    break;
                }
            default:
                {
                    break;
                }

        }
    }
}
