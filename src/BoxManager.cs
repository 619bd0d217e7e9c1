/*
 * On start, picks the Spine skeleton data indexed by the current stage and resets the animation so
 * it rebuilds from that data.
 */
using UnityEngine;
using Spine.Unity;

public class BoxManager : MonoBehaviour {
	public SkeletonDataAsset[] m_AnimDatas;
	// Use this for initialization
	void Start () {
		GetComponent<SkeletonAnimation>().skeletonDataAsset = m_AnimDatas [M_GameData.GetInstance ().GetCurrentStage ()];
		GetComponent<SkeletonAnimation>().Reset ();
	}
}
