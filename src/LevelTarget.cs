/*
 * Plays the level-target Spine animation. In normal mode the label shows the level value minus the
 * current score; with 10 and 3, for example, it shows "7". In survival mode it plays "mubiao2"
 * with an empty label. The "SZ_TC" event clears the label and shows the score, and the object
 * destroys itself when its mode's animation ends.
 */
using UnityEngine;
using Spine;
using UnityEngine.UI;
public class LevelTarget : MonoBehaviour
{
	SkeletonAnimation m_Animaion;
	Text m_text;
	bool isModSurvival;
	// Use this for initialization
	void Start ()
	{
		m_Animaion = GetComponent<SkeletonAnimation>();
		m_text = transform.FindChild("bone").FindChild("Level_Text").GetComponent<Text>();
		isModSurvival = GameMaster.instance.isSurvivalMod;
		if(isModSurvival){
			m_Animaion.state.SetAnimation(1,"mubiao2",false);
			m_text.text = string.Empty;
		}else{
			m_text.text = (M_GameData.GetInstance().GetThisLevel()-GameValues.getScores()).ToString();
		}
		m_Animaion.state.Event += new Spine.AnimationState.EventDelegate (M_Animaion_state_Event);
		m_Animaion.state.End += new Spine.AnimationState.StartEndDelegate(M_Animaion_state_End);
		
	}

	void M_Animaion_state_End (Spine.AnimationState state, int trackIndex)
	{
		// Only the animation that matches the current mode triggers destruction.
		if((!isModSurvival && state.GetCurrent(trackIndex).ToString() == "mubiao")
		   ||(isModSurvival && state.GetCurrent(trackIndex).ToString() == "mubiao2")){
			Destroy(gameObject);
		}
	}
	void M_Animaion_state_Event (Spine.AnimationState state, int trackIndex, Spine.Event e)
	{
		switch (e.ToString()) {
		// The "ZD" event has no action.
		case "ZD":
			break;
		case "SZ_TC":
			m_text.text = string.Empty;
			GameMaster.instance.ShowScore();
			break;
		default:
			break;
		}
	}
}
