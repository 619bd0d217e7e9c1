/*
 * Runs a pickup of one of four kinds, chosen in Start from PreProps or a random roll. It plays
 * that kind's entrance with its trigger off, then loops and enables the trigger when the entrance
 * ends. On Player contact it plays the kind's exit animation and applies the kind's effect: enemy
 * wave, fire, strength or role reversal. Screen focus, shake and skill music follow, and the
 * exit's end destroys it. Each kind uses its own tracks: 1/2/3, 11/12/13, 21/22/23 and 31/32/33.
 */
using UnityEngine;
using Spine.Unity;
using Spine;

public class PropsManager : MonoBehaviour
{
	// 道具状态管理
	private SkeletonAnimation m_animation;
	private Collider m_collider;
	public string PreProps;
	/// <summary>
	/// 100 matches no case, so OnTriggerEnter returns without effect until SetProps sets 0 to 3.
	/// </summary>
	private int m_State = 100;

	private void Start ()
	{
		m_animation = GetComponent<SkeletonAnimation> ();
		m_animation.state.End += new Spine.AnimationState.StartEndDelegate (state_End);
		m_collider = GetComponent<BoxCollider> ();
		m_collider.enabled = false;
		SetProps ();
	}

	private void state_End (Spine.AnimationState state, int trackIndex)
	{
		// Adding string.Empty compares the entry's string form; when GetCurrent returns null the
		// result is empty, so no name matches.
		if (state.GetCurrent (trackIndex) + string.Empty == "kulou_ruchang") {
			m_animation.state.SetAnimation (2, "kulou_xunhuan", true);
			m_collider.enabled = true;
		}
		if (state.GetCurrent (trackIndex) + string.Empty == "huo_ruchang") {
			m_animation.state.SetAnimation (12, "huo_xunhuan", true);
			m_collider.enabled = true;
		}
		if (state.GetCurrent (trackIndex) + string.Empty == "pingzi_ruchang") {
			m_animation.state.SetAnimation (22, "pingzi_xunhuan", true);
			m_collider.enabled = true;
		}
		if (state.GetCurrent (trackIndex) + string.Empty == "shizijia_ruchang") {
			m_animation.state.SetAnimation (32, "shizijia_xunhuan", true);
			m_collider.enabled = true;
		}
		if (state.GetCurrent (trackIndex) + string.Empty == "kulou_xiaoshi" || state.GetCurrent (trackIndex) + string.Empty == "huo_xiaoshi" || state.GetCurrent (trackIndex) + string.Empty == "pingzi_xiaoshi" || state.GetCurrent (trackIndex) + string.Empty == "shizijia_xiaoshi") {
			Destroy (gameObject);
		}
	}

	private void SetProps ()
	{
		// A known PreProps name replaces the roll with a value inside its kind's band, while an
		// unknown or empty name keeps the roll. For example, 42 falls below 50 and gives huo.
		int ran = M_Functions.RandomInt (100);
		switch (PreProps)
		{
			case "kulou":
			ran = 10;
			break;
			case "huo":
			ran = 30;
			break;
			case "pingzi":
			ran = 60;
			break;
			case "shizijia":
			ran = 90;
			break;
			default:
			break;
		}

		if (ran < 25) {
			m_animation.state.SetAnimation (1, "kulou_ruchang", false);
			m_State = 0;
		} else if (ran < 50) {
			m_animation.state.SetAnimation (11, "huo_ruchang", false);
			m_State = 1;
		} else if (ran < 75) {
			m_animation.state.SetAnimation (21, "pingzi_ruchang", false);
			m_State = 2;
		} else {
			m_animation.state.SetAnimation (31, "shizijia_ruchang", false);
			m_State = 3;
		}
	}

	#region 碰撞检测
	private void OnTriggerEnter (Collider other)
	{
		if (other.CompareTag ("Player")) {
			switch (m_State) {
				case 0:
				m_animation.state.SetAnimation (3, "kulou_xiaoshi", false);
				// Needs an object named EnemyCreator in the scene.
				GameObject.Find ("EnemyCreator").GetComponent<EnemyCreator> ().creatWave (12);
				break;
				case 1:
				m_animation.state.SetAnimation (13, "huo_xiaoshi", false);
				GameMaster.instance.m_CurrentPlayer.GetComponent<TouchControl> ().SetFire ();
				break;
				case 2:
				m_animation.state.SetAnimation (23, "pingzi_xiaoshi", false);
				GameMaster.instance.m_CurrentPlayer.GetComponent<TouchControl> ().BeStrong ();
				break;
				case 3:
				m_animation.state.SetAnimation (33, "shizijia_xiaoshi", false);
				GameMaster.instance.setRoleRevese (true);
				GameMaster.instance.m_CurrentPlayer.GetComponent<TouchControl> ().ReveseRole (true);
				break;
				default:
				return;
			}
			// Reached only for kinds 0 to 3; switching the trigger off stops a second pickup.
			m_collider.enabled = false;
			Single.GetInstance ().ScreenFocus (other.transform.position);
			GameMaster.instance.SkillLaunchShake ();
			AudioManager.GetInstance ().PlaySkillMusic ();
		}
	}

	#endregion
	private void OnDestroy ()
	{
		m_animation.state.End -= state_End;
	}
}
