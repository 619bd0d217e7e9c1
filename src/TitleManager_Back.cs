/*
 * Enlarges its Spine animation by 10% when width/height exceeds 0.65, and loads build index 1 when
 * the ending track entry is CG.
 */
using UnityEngine;
using Spine.Unity;


public class TitleManager_Back : MonoBehaviour
{
	private SkeletonAnimation m_Animaiton;

	void Start()
	{
		m_Animaiton = GetComponent<SkeletonAnimation> ();
		m_Animaiton.state.End += new Spine.AnimationState.StartEndDelegate(state_End);
		
		if(UnityEngine.Screen.width*1f/UnityEngine.Screen.height>0.65)
		{
			transform.localScale = transform.localScale*1.1f;
		}
	}
	
	private void state_End(Spine.AnimationState state, int trackIndex)
	{
		if(state.GetCurrent(trackIndex).ToString () == "CG")
		{
			UnityEngine.Application.LoadLevel(1);
		}
	}
}
