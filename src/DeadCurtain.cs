/*
 * Plays a one-shot death-screen effect. One frame after Start, the object scales toward 1000 over
 * 1.25 seconds while its sprite fades out. It then destroys itself.
 */
using UnityEngine;
using System.Collections;

public class DeadCurtain : MonoBehaviour {

	private GameObject m_gameObject;
	private SpriteRenderer m_sprite;
	
	private bool isOut = false;
	
	private float m_startTime;
	private float m_timer;
	
	private bool isPause = true;
	
	private Color m_color = Color.white;

	// Use this for initialization
	void Start () {
		m_startTime = Time.realtimeSinceStartup;
		m_gameObject = this.gameObject;
		m_sprite = this.GetComponent<SpriteRenderer>();
		StartCoroutine(MoveOut());
	}
	
	IEnumerator MoveOut (){
		yield return 0;
		isOut = true;
		iTween.ScaleTo(m_gameObject,iTween.Hash("x",1000,"y",1000,"easetype",iTween.EaseType.easeInCirc,"time",1.25f));
		
		yield return new WaitForSeconds(1.25f);
		Destroy(m_gameObject);
	}

	// Update is called once per frame
	void Update () {
		if(isOut){
			m_color.a -= 1.0f*Time.deltaTime;
			// Alpha starts at 1 and falls 1 per second, so it passes 0.05 after about 0.95 s, well
			// before the 1.25 s destroy.
			if(m_color.a <0.05f){
				m_color.a = 0;
				isOut = false;
			}
			
			m_sprite.color = m_color;
		}
	}
	
	void OnDestroy(){
		// Stops any iTween still running on this object once it is destroyed.
		iTween.Stop(m_gameObject, true);
	}
}
