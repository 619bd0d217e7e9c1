/*
 * On start, animates this object 500 units downward over two seconds using iTween.
 */
using UnityEngine;

public class Move : MonoBehaviour {

	// Use this for initialization
	void Start () {
        iTween.MoveAdd(this.gameObject, new Vector2(0, -500), 2);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
