using UnityEngine;

/// <summary>
/// LightManager
/// The glow around the hero (Player_A/Light). StartLight fades it in when the hero lights up,
/// EndLight fades it out when the hero dies; a repeated call changes nothing.
/// </summary>
public class LightManager : MonoBehaviour
{
	private SpriteRenderer m_Light;
	private bool isLight = false;

	void Awake()
	{
		m_Light = GetComponent<SpriteRenderer>();
		Color m_color = m_Light.color;
		m_color.a = 0f;
		m_Light.color = m_color;
	}

	public void StartLight()
	{
		if (isLight)
		{
			return;
		}
		isLight = true;
		iTween.FadeTo(gameObject, 1f, 0.5f);
	}

	public void EndLight()
	{
		if (!isLight)
		{
			return;
		}
		isLight = false;
		iTween.FadeTo(gameObject, 0f, 0.3f);
	}
}
