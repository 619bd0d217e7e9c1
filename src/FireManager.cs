using UnityEngine;

/// <summary>
/// FireManager
/// The fire on the hero while the skill lasts (TouchControl.FireAnim). PauseFire freezes its
/// animation and ResumeFire lets it go on; TouchControl destroys it when the fire ends.
/// </summary>
public class FireManager : MonoBehaviour
{
	private SkeletonAnimation m_animation;

	void Awake()
	{
		m_animation = GetComponent<SkeletonAnimation>();
	}

	public void PauseFire()
	{
		m_animation.timeScale = 0f;
	}

	public void ResumeFire()
	{
		m_animation.timeScale = 1f;
	}
}
