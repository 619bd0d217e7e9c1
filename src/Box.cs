/*
 * Spawns RandomInt(3)+1 copies of a box prefab at random points, with y fixed at 70, as siblings
 * of this object, and Destroy removes every tracked copy.
 */
using UnityEngine;
using System.Collections;

public class Box : MonoBehaviour {

	public GameObject box;
	ArrayList boxes = new ArrayList();


	public void Create() {
		for (int i = 0, length = M_Functions.RandomInt (3); i <= length; i++) {
			GameObject temp = GameObject.Instantiate (box, new Vector3 (M_Functions.RandomInt (300) - 150, 70, M_Functions.RandomInt (400) - 165), Quaternion.Euler (90, 0, 0))as GameObject;
			temp.transform.SetParent (transform.parent);
			boxes.Add (temp);
		}
	}

	public void Destroy()
	{
		for(int i = 0,length = boxes.Count; i<length; i++)
		{
			Destroy ((GameObject)boxes [i]);
		}
	}

}
