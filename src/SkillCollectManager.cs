/*
 * Keeps a count of collected energy shown as three slots, each an "Energy" child with an "Image"
 * holding a Spine animation. Start caches the slots and hides the object, so it must run before
 * other calls. Each CollectEnergy lights the next slot with "RC". The third also plays "JN" on all
 * slots, and a frame later GameMaster creates a prop and the count drops by three.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms.GameCenter;
using Spine;
public class SkillCollectManager : MonoBehaviour
{
	public static 	SkillCollectManager instance = null;

	GameObject m_gameObject;
	Transform m_transform;
	
	int CurrentCollectPosIndex = 0;
	int CurrentEnergy = 0;
	int EnergyLength = 3;
	GameObject[] m_energies = new GameObject[3];
	GameObject[] m_energyImages = new GameObject[3];
	SkeletonAnimation[] m_energyAnimation = new SkeletonAnimation[3];
	void Awake()
	{
		instance = this;
	}
	// Use this for initialization
	void Start ()
	{
		m_transform = transform;

		for(int i = 1; i <= EnergyLength; i++)
		{
			m_energies[i-1] = m_transform.FindChild("Energy"+i).gameObject;
			m_energyImages[i-1] = m_energies[i-1].transform.FindChild("Image").gameObject;
			m_energyAnimation[i-1] = m_energyImages[i-1].GetComponent<SkeletonAnimation>();
		}

		m_gameObject = gameObject;
		m_gameObject.SetActive(false);
	}
	
	public void HideEnergies()
	{
		m_gameObject.SetActive (false);
	}

	public void ShowEnergies()
	{
		m_gameObject.SetActive (true);

		for(int i = 0; i < EnergyLength; i++)
		{
			// Slots below the count are shown, e.g. a count of 2 shows slots 0 and 1.
			if(i < CurrentEnergy)
			{
				m_energyImages[i].SetActive(true);
			}
			else
			{
				m_energyImages[i].SetActive(false);
			}
		}
	}


	public Vector3 GetACollectPos()
	{
		// Cycles 0, 1, 2, 0 regardless of the energy count, so the fourth call returns slot 0.
		return m_energies[CurrentCollectPosIndex++%EnergyLength].transform.position;
	}
	
	public void CollectEnergy()
	{
		CurrentEnergy++;
		
		// Past three, no slot is lit.
		if(CurrentEnergy <= EnergyLength)
		{
			m_energyImages[CurrentEnergy-1].SetActive(true);
			m_energyAnimation[CurrentEnergy-1].state.ClearTracks();
			m_energyAnimation[CurrentEnergy-1].state.SetAnimation(0, "RC", false);
		}
		
		if(CurrentEnergy == EnergyLength)
		{
			StartCoroutine (_CreateAProp ());
		}
	}
	
	IEnumerator _CreateAProp()
	{
		
		for(int i = 0; i < EnergyLength; i++)
		{
			m_energyAnimation[i].state.SetAnimation(2, "JN", false);
		}
		
		yield return 0;
		GameMaster.instance.CreateAProp();

		
		// Subtracting keeps energy collected during the one-frame wait, e.g. 4 becomes 1.
		CurrentEnergy -= EnergyLength;
	}

	public void ResetEnergy()
	{
		CurrentEnergy = 0;
		CurrentCollectPosIndex = 0;
		HideEnergies ();
	}
	
	public int GetCurrentEnergy()
	{
		return CurrentEnergy;
	}


}
