/*
 * Shows and hides a dimming overlay image. Open fades it to 0.17 alpha over 0.5 s, and Close fades
 * it to 0, leaving the object inactive while hidden.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class Curtain : MonoBehaviour 
{
	Image m_curtain;
	GameObject m_Go;

	bool isOpen;

	void Start()
	{
		m_Go = gameObject;
		m_curtain = GetComponent<Image>();
		m_Go.SetActive(false);
	}
	public void Open()
	{
		if(!isOpen)
		{
			isOpen = true;
			m_Go.SetActive(true);
			iTween.FadeTo(m_Go,0.17f,0.5f);
		}
	}
	public void Close()
	{
		if(isOpen)
		{
			isOpen = false;
			StartCoroutine(_Close());
		}
	}
	IEnumerator _Close()
	{
		iTween.FadeTo(m_Go,0f,0.5f);
		yield return new WaitForSeconds(0.5f);
		// isOpen is checked again after the wait, so an Open during the fade-out leaves the
		// overlay active.
		if(!isOpen)
			m_Go.SetActive(false);
	}
}
