/*
 * Runs one collectible diamond from its entry animation to collection or removal, driven by Spine
 * animation-end events. Start hooks M_Animation_state_End and keeps the collider off, so the
 * diamond can't be touched until the "RC" animation ends. Both GetDiamond and MoveOut set isOut
 * first, which makes any later call or "RC" end a no-op. Collection then runs DiamondCollect,
 * which flies the diamond along a curved path and destroys it. Removal plays "TC", and its end
 * destroys the object.
 */
using UnityEngine;
using System.Collections;
using Spine;

public class DiamondManager : MonoBehaviour {
	private SkeletonAnimation m_Animation;
	private Transform m_transform;

	private GameObject m_Diamond;

	private SphereCollider m_collider;

	/// <summary>
	/// Set once the diamond is collected or sent out; it blocks a second collection, a second exit
	/// and the later enabling of the collider.
	/// </summary>
	private bool isOut = false;

	void Start () {
		m_Animation = GetComponent<SkeletonAnimation> ();

		m_Animation.state.End += M_Animation_state_End;

		m_transform = transform;

		m_Diamond = gameObject;

		m_collider = GetComponent<SphereCollider> ();
		m_collider.enabled = false;
	}

	/// <summary>
	/// Spine raises this for any track; the ended entry's string form is matched against the
	/// animation names below.
	/// </summary>
	private void M_Animation_state_End(Spine.AnimationState state, int trackIndex)
	{
		string animationName = state.GetCurrent(trackIndex).ToString();

		switch (animationName) {
		case "RC":
			if (isOut) {
				return;
			}

			// If the level ended while the entry animation was playing, the diamond leaves instead
			// of becoming collectable.
			if (GameMaster.instance.m_GameState == GameState.LevelComplete ||
			    GameMaster.instance.m_GameState == GameState.LevelFail) {
				MoveOut ();
				return;
			}

			m_collider.enabled = true;

			// The idle loop goes on track 1, and the exit animation in MoveOut uses track 2.
			state.SetAnimation (1, "XH", true);
			break;

		case "TC":
			Destroy (gameObject);
			break;
		}
	}

	public void GetDiamond(Transform m_player){
		if (isOut) {
			return;
		}

		// Raises the draw order so the flying diamond renders above other sprites.
		transform.GetComponent<MeshRenderer> ().sortingOrder = 150;

		m_collider.enabled = false;

		isOut = true;

		M_GameData.GetInstance ().AddPlayerGold (1);

		StartCoroutine (DiamondCollect ());
	}

	public void MoveOut(){
		if (isOut) {
			return;
		}

		m_collider.enabled = false;

		isOut = true;

		// Plays once; its end reaches the "TC" case of M_Animation_state_End, which destroys the
		// object.
		m_Animation.state.SetAnimation (2, "TC", false);
	}

	private IEnumerator DiamondCollect(){
		Vector3[] paths = new Vector3[4];

		paths [0] = m_transform.position;
		paths [3] = GameMaster.instance.getDiamondPos ();

		// Random.Range(int, int) excludes its maximum, so this gives -50..49 times 0.6, from -30
		// to 29.4; the same offset shifts both control points.
		float temp1 = Random.Range (-50, 50) * 0.6f;
		float temp2 = Random.Range (-50, 50) * 0.4f;

		// The first control point is 120 units left plus the offset, with z one seventh of the way
		// to the target. The second is a further 100 left plus the offset, with z halfway to the
		// target.
		paths [1] = new Vector3 (paths [0].x - 120 + temp1, paths [0].y, (paths [0].z * 6 + paths [3].z) / 7);
		paths [2] = new Vector3 (paths [1].x - 100 + temp1, paths [1].y, (paths [0].z + paths [3].z) / 2);

		// Flight time grows with distance: 1200 units gives 0.6 + 0.5 = 1.1 s.
		float time = 0.6f + (paths [3] - paths [0]).magnitude / 2400;

		iTween.MoveTo (m_Diamond, iTween.Hash ("path", paths, "easetype", iTween.EaseType.linear, "time", time));

		iTween.ScaleTo (m_Diamond, new Vector2 (1.6f, 1.6f), time * 0.7f);

		if (Random.Range (0f, 2f) > 1) {
			iTween.RotateTo (m_Diamond, iTween.Hash ("z", -45, "easetype", iTween.EaseType.linear, "time", time * 0.4f));
		} else {
			iTween.RotateTo (m_Diamond, iTween.Hash ("z", 45, "easetype", iTween.EaseType.linear, "time", time * 0.4f));
		}

		// The waits total 0.4 + 0.3 + 0.25 = 0.95 of time, so the diamond is counted and destroyed
		// just before its path would finish; for 1.1 s that is 1.045 s.
		yield return new WaitForSeconds (time * 0.4f);

		iTween.RotateTo (m_Diamond, iTween.Hash ("Z", 0, "easetype", iTween.EaseType.linear, "time", time * 0.6f));

		yield return new WaitForSeconds (time * 0.3f);

		iTween.ScaleTo (m_Diamond, iTween.Hash ("x", 1, "y", 1, "easetype", iTween.EaseType.easeInCirc, "time", time * 0.25f));

		yield return new WaitForSeconds (time * 0.25f);

		GameMaster.instance.AddDiamond ();
		// Unregisters the diamond from GameMaster before the object is destroyed.
		GameMaster.instance.RemoveDiamond (gameObject);
		Destroy (m_Diamond);
	}
}
