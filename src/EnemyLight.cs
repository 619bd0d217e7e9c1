/*
 * Destroys its game object when a Spine animation named guangxiao or guangxiao2 ends, listening
 * through the skeleton's End event.
 */
using UnityEngine;
using Spine;

public class EnemyLight : MonoBehaviour {

	private  SkeletonAnimation m_animation;
	// Use this for initialization
	void Start () {
		m_animation = this.GetComponent<SkeletonAnimation>();
		m_animation.state.End+=new Spine.AnimationState.StartEndDelegate(state_End);
	}

	void state_End(Spine.AnimationState state, int trackIndex){
		string animeName = state.GetCurrent(trackIndex).ToString();
		if(animeName == "guangxiao2" || animeName == "guangxiao")
			UnityEngine.Object.Destroy(this.gameObject);
	}
}
