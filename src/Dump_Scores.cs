/*
 * Adds a score and refreshes the score display whenever an Enemy-tagged collider enters this
 * trigger.
 */
using UnityEngine;

public class Dump_Scores : MonoBehaviour 
{
	void Start () 
	{
	
	}
	void OnTriggerEnter(Collider other)
	{
		if(0==other.tag.CompareTo("Enemy"))
		{
			GameValues.addScores();
			GameObject.Find("GameMaster").GetComponent<GameMaster>().ShowScore();
		}
	}
}
