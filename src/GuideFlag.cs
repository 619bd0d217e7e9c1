/*
 * Drives a tutorial flag built on a Spine skeleton. When its entry animation "qizhi_RC" ends, it
 * draws a scaled arrow from the current player to the flag and loops "qizhi_XH". One second later
 * it sends an animated hand along the same path. When the player enters the trigger, FlagIndex
 * picks which GameMaster pause or resume calls run, and MoveOut plays the exit animations. The
 * flag destroys itself when "qizhi_TC" ends.
 */
using UnityEngine;
using System.Collections;
using Spine;

public class GuideFlag : MonoBehaviour
{
	SkeletonAnimation m_animation;
	int FlagIndex;
	/// <summary>
	/// Set once the player reaches the flag; checked so that the arrow is not built after that and
	/// the trigger is not handled twice.
	/// </summary>
	bool isEnd;
	public GameObject Arrow;
	public GameObject Hand;
	GameObject m_Arrow;
	GameObject m_Hand;
	SkeletonAnimation m_animationHand;
	/// <summary>
	/// Guards the hand's "TC" exit so MoveOut plays it once.
	/// </summary>
	bool isHandMoveOut;
	void Start ()
	{
		m_animation = GetComponent<SkeletonAnimation> ();
		m_animation.state.End += new Spine.AnimationState.StartEndDelegate (M_animation_state_End);
	}

	public void SetFlagIndex(int index){
		FlagIndex = index;
	}

	void M_animation_state_End (Spine.AnimationState state, int trackIndex)
	{
		// Switches on the name of the animation that just finished on this track.
		switch (state.GetCurrent (trackIndex).ToString ()) {
		case "qizhi_RC":
			if(isEnd){
				return;
			}
			Vector3 ArrowDir = transform.position-GameMaster.instance.m_CurrentPlayer.transform.position;
			// Yaw in degrees from atan(x/z). For a vector of (100, 0, 100), atan(1) gives 45, and
			// because z > 0, 180 is added, giving 225.
			float Degree = Mathf.Atan(ArrowDir.x/ArrowDir.z)/Mathf.PI*180;
			if(ArrowDir.z>0){
				Degree+=180;
			}
			m_Arrow = Instantiate(Arrow,GameMaster.instance.m_CurrentPlayer.transform.position,Quaternion.Euler(90,Degree,0)) as GameObject;
			// Stretches the arrow along local y in proportion to distance: a distance of 440 gives
			// a y scale of 2.
			float MagY = ArrowDir.magnitude/220;
			m_Arrow.transform.localScale = new Vector3(1,MagY,1);
			m_Arrow.transform.SetParent(transform);
			iTween.ScaleFrom(m_Arrow,new Vector3(1,0,1),1);

			StartCoroutine(ShowHand());

			// The trigger is enabled only after the entry animation, so OnTriggerEnter cannot fire
			// before the flag is fully shown.
			GetComponent<BoxCollider>().enabled = true;
			m_animation.state.SetAnimation(1,"qizhi_XH",true);
			break;
		case "qizhi_TC":
			iTween.Stop(gameObject,true);
			Destroy(gameObject);
			break;
		default:
			break;
		}
	}

	IEnumerator ShowHand(){
		yield return new WaitForSeconds(1.0f);
		m_Hand = Instantiate(Hand,GameMaster.instance.m_CurrentPlayer.transform.position,Quaternion.Euler(90,0,0)) as GameObject;
		m_Hand.transform.SetParent(transform);
		m_animationHand = m_Hand.GetComponent<SkeletonAnimation>();
		m_animationHand.state.End += new Spine.AnimationState.StartEndDelegate (M_animationHand_state_End);
		// The hand travels from the player to the flag over 3 s, matching the wait below.
		iTween.MoveTo(m_Hand,transform.position,3.0f);
		
		yield return new WaitForSeconds(3.0f);
		// If MoveOut already started the hand's exit, "TC" is not played again.
		if(!isHandMoveOut){
			m_animationHand.state.SetAnimation(2,"TC",false);	
		}
	}

	void M_animationHand_state_End (Spine.AnimationState state, int trackIndex)
	{
		switch (state.GetCurrent (trackIndex).ToString ()) {
		case "RC":
			if(!isHandMoveOut){
				state.SetAnimation(1,"XH",true);
			}
			break;
		case "TC":
			iTween.Stop(m_Hand);
			Destroy(m_Hand);
			break;
		default:
			break;
		}
	}

	void OnTriggerEnter(Collider other){
		if(other.tag == "Player"){
			if(isEnd){
				return;
			}
			AudioManager.GetInstance().PlayerAudio_Success();
			isEnd = true;
			// 0 and 1 change enemy creation and pause the player control; 1 also pauses enemy
			// movement; 2 resumes enemy movement. Any other index changes nothing.
			switch(FlagIndex){
			case 0:
				GameMaster.instance.m_enemyCreator.PauseCreate(false);
				GameMaster.instance.m_PlayerControl.SetPauseGame(true);
				break;
			case 1:
				GameMaster.instance.ResumeTrapAndEnemyCreate();
				GameMaster.instance.m_PlayerControl.SetPauseGame(true);
				GameMaster.instance.PauseEnemyMove();
				break;
			case 2:
				GameMaster.instance.ResumeEnemyMove();
				break;
			default:
				break;
			}
			MoveOut();
		}

	}

	public void MoveOut(){
		m_animation.state.SetAnimation(2,"qizhi_TC",false);
		// The hand exists only after ShowHand's one-second delay, so it is null-checked.
		if(m_animationHand!=null && !isHandMoveOut){
			isHandMoveOut = true;
			m_animationHand.state.SetAnimation(2,"TC",false);
		}
		if(m_Arrow != null){
			iTween.FadeTo(m_Arrow,0,0.4f);
		}
	}
}
