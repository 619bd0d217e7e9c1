using UnityEngine;

/// <summary>
/// Trap_Hammer
/// One swinging hammer. It drops in ("RC"), swings ("XH") as many times as SetHammerLoopTime says,
/// with its damage collider live from each swing's "SH" event to its "SH_NO" event, then leaves
/// ("TC") and destroys itself. MoveOut makes it leave at once; SetPauseGame freezes it.
/// </summary>
public class Trap_Hammer : MonoBehaviour
{
	private SkeletonAnimation m_animation;
	private BoxCollider m_collider;

	// 锤子挥动的次数
	private int HammerLoopTime = 3;
	private int SwingCount = 0;
	private bool isEnd;

	void Awake()
	{
		m_animation = GetComponent<SkeletonAnimation>();
		m_collider = GetComponent<BoxCollider>();
		m_collider.enabled = false;
	}

	void Start()
	{
		m_animation.state.End += state_End;
		m_animation.state.Event += state_Event;
		if (!isEnd)
		{
			m_animation.state.SetAnimation(0, "RC", false);
		}
	}

	public void SetHammerLoopTime(int n)
	{
		HammerLoopTime = n;
	}

	void state_Event(Spine.AnimationState state, int trackIndex, Spine.Event e)
	{
		if (isEnd)
		{
			return;
		}
		switch (e.ToString())
		{
			case "SH":
				m_collider.enabled = true;
				AudioManager.GetInstance().HammerHurtAudio();
				break;
			case "SH_NO":
				m_collider.enabled = false;
				SwingCount++;
				if (SwingCount >= HammerLoopTime)
				{
					MoveOut();
				}
				break;
		}
	}

	void state_End(Spine.AnimationState state, int trackIndex)
	{
		switch (state.GetCurrent(trackIndex).ToString())
		{
			case "RC":
				if (!isEnd)
				{
					m_animation.state.SetAnimation(1, "XH", true);
				}
				break;
			case "TC":
				Destroy(gameObject);
				break;
		}
	}

	public void MoveOut()
	{
		if (isEnd)
		{
			return;
		}
		isEnd = true;
		m_collider.enabled = false;
		m_animation.state.SetAnimation(2, "TC", false);
	}

	public void SetPauseGame(bool isPauseGame)
	{
		m_animation.timeScale = isPauseGame ? 0f : 1f;
	}

	void OnDestroy()
	{
		m_animation.state.End -= state_End;
		m_animation.state.Event -= state_Event;
		iTween.Stop(gameObject, true);
	}
}
