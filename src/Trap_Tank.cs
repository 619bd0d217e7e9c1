/*
 * Drives one tank hazard from its Spine animation. Start hooks the animation's End and Event
 * callbacks, and the Bone/Cube box collider stays off until the "SH" event turns it on. When the
 * "RC" animation ends, the tank sound stops and the parent object is destroyed. MoveOut and
 * SetPauseGame only change playback speed, and OnDestroy unhooks both handlers.
 */
using System;
using UnityEngine;

public class Trap_Tank : MonoBehaviour
{
	SkeletonAnimation m_animation;
	BoxCollider m_collider;

	bool isEnd;
	UnityEngine.AI.NavMeshObstacle m_NavMesh;
	float waitTime = 3f;

	// Use this for initialization
	void Start ()
	{	
		m_animation = GetComponent<SkeletonAnimation>();
		m_animation.state.End += state_End;
		m_animation.state.Event += state_Event;
		m_collider = transform.FindChild("Bone").FindChild("Cube").GetComponent<BoxCollider>();
		m_collider.enabled =false;
		m_NavMesh = transform.FindChild("Bone").FindChild("Cube").GetComponent<UnityEngine.AI.NavMeshObstacle>();
        // The tank sound is skipped while IsFirstGame reports true.
        if(!Single.GetInstance().IsFirstGame())
        {
		AudioManager.GetInstance().TankAudio();
        }
	}
	void state_Event (Spine.AnimationState state, int trackIndex, Spine.Event e)
	{
		if(isEnd==true)
		{
			return;
		}
		switch(e.ToString())
		{
		case "SH":
			m_collider.enabled =true;
			break;
		case "ZA":
			break;
		}
	}
	void state_End(Spine.AnimationState state, int trackIndex)
	{
		switch(state.GetCurrent(trackIndex).ToString())
		{
		case "RC":
			AudioManager.GetInstance().TankAudioEnd();
			Destroy(transform.parent.gameObject);
			break;
		}
	}
	public void MoveOut()
	{
		// Running at triple speed finishes the remaining animation sooner; turning the collider
		// off, and isEnd, stop any further collisions while it plays.
		isEnd = true;
		m_animation.timeScale=3f;
		m_collider.enabled = false;
	}
	void OnDestroy()
	{
		m_animation.state.End -= state_End;
		m_animation.state.Event -= state_Event;
	}
	public void SetPauseGame(bool isPauseGame)
	{
		if(isPauseGame)
		{
			m_animation.timeScale=0f;
		}
		else
		{
			// Resuming always sets speed 1, so it also replaces the 3 set by MoveOut.
			m_animation.timeScale=1f;
		}
	}
}
