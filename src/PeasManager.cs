/*
 * Runs a collectible pea that, when its CF animation ends or CollectPea is called, loops fei_XH,
 * draws 200 sorting steps higher and flies to a point from SkillCollectManager. It then reports
 * the energy and destroys itself. In Start it reads the shared pea index, advances it and
 * reparents under GameMaster's parent.
 */
using UnityEngine;
using System.Collections;
using Spine.Unity;

public class PeasManager : MonoBehaviour
{
    SkeletonAnimation m_animation;

    int PeaIndex;

    Transform m_transform;

    void Start()
    {
        m_transform = transform;

        PeaIndex = M_GameData.GetInstance().GetPeaIndex();
        // Advances the shared index cyclically through 0 to 4, so 4 wraps to 0, while this pea
        // keeps the value it read.
        M_GameData.GetInstance().SetPeaIndex((PeaIndex + 1) % 5);

        m_animation = GetComponent<SkeletonAnimation>();
        m_animation.state.End += new Spine.AnimationState.StartEndDelegate(M_animation_state_End);

        m_transform.SetParent(GameMaster.instance.transform.parent);
    }
    private void M_animation_state_End(Spine.AnimationState state, int trackIndex)
    {
        switch (state.GetCurrent(trackIndex).ToString())
        {
            case "CF":
                {
                    state.SetAnimation(3, "fei_XH", true);

                    MeshRenderer m_MR = GetComponent<MeshRenderer>();

                    m_MR.sortingOrder += 200;
                    StartCoroutine(FlyToCollect());
                    break;
                }
            default:
                {
                    break;
                }
        }
    }

    private IEnumerator FlyToCollect()
    {
        Vector3[] paths = new Vector3[4];
        paths[0] = m_transform.position;
        paths[3] = SkillCollectManager.instance.GetACollectPos();

        // Distance/700 is clamped to 0.4 through 0.85 and gives time = 0.8 times that: 350 units
        // give 0.5 and 0.4 s, 100 units give 0.4 and 0.32 s, and 1000 units give 0.85 and 0.68 s.
        float distanceScale = (paths[3] - paths[0]).magnitude / 700;
        if (distanceScale < 0.4f)
        {
            distanceScale = 0.4f;
        }
        else if (distanceScale > 0.85f)
        {
            distanceScale = 0.85f;
        }

        float time = distanceScale * 0.8f;


        // The int overload of Random.Range excludes its max, so the offset is 30 to 59 times the
        // scale; it is negated for starts right of x=0, so the curve bows toward the centre.
        float temp = Random.Range(30, 60) * distanceScale;

        if (paths[0].x > 0)
        {
            temp = -temp;
        }

        // The two middle points sit at height 73; paths[1] is a seventh of the way from the start,
        // and paths[2] is halfway from paths[1] to the end, carrying half the offset.
        paths[1] = new Vector3((paths[0].x * 6 + paths[3].x) / 7 + temp, 73, (paths[0].z * 6 + paths[3].z) / 7);
        paths[2] = new Vector3((paths[1].x + paths[3].x) / 2 + temp / 2, 73, (paths[1].z + paths[3].z) / 2);

        iTween.MoveTo(gameObject, iTween.Hash("path", paths, "easetype", iTween.EaseType.linear, "time", time));
        iTween.ScaleTo(gameObject, iTween.Hash("x", 1.2f, "y", 1.2f, "z", 1.2f, "easetype", iTween.EaseType.easeInSine, "time", time * 0.2f));
        // The two waits add up to the full move time, so energy is reported as the pea arrives.
        yield return new WaitForSeconds(0.4f * time);

        iTween.ScaleTo(gameObject, iTween.Hash("x", 0.6f, "y", 0.6f, "z", 0.6f, "easetype", iTween.EaseType.easeOutSine, "time", time * 0.6f));
        yield return new WaitForSeconds(0.6f * time);

        SkillCollectManager.instance.CollectEnergy();
        Destroy(gameObject);
    }
    public void CollectPea()
    {
        m_animation.state.SetAnimation(3, "fei_XH", true);
        GetComponent<MeshRenderer>().sortingOrder += 200;
        StartCoroutine(FlyToCollect());

        GetComponent<SphereCollider>().enabled = false;
    }
}
