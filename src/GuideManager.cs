/*
 * Shows a guide image popup with a close button that animates in. initGuide picks the starting
 * sprite, and ChangeGuide cycles through m_GuideSprites. Closing is accepted only 0.5 s after the
 * button finishes arriving. Closing animates the button out and fades the popup. If the game is in
 * the Playing state, it also unpauses the player, every object tagged Enemy or Trap, and the
 * sibling TrapMaker before destroying the popup.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class GuideManager : MonoBehaviour
{

	public Sprite[] m_GuideSprites;
	Image m_GuideImage;
	Transform m_transform;
	int GuideIndex;
	Animation m_ButtonAnimation;
	
	bool isEnd;
	void Start ()
	{
		isEnd = true;
		m_transform = transform;
		m_GuideImage = m_transform.FindChild ("Image_Guide").GetComponent<Image> ();

		m_ButtonAnimation = m_transform.FindChild ("Button_Close").GetComponent<Animation> ();

		iTween.FadeFrom (gameObject, 0, 0.5f);
		StartCoroutine (ButtonMoveIn ());
	}

	public void initGuide (int index)
	{
		// Looks up its own references because it may be called right after instantiation, before
		// Start has run.
		m_transform = transform;
		m_GuideImage = m_transform.FindChild ("Image_Guide").GetComponent<Image> ();
		GuideIndex = index;
		// Out-of-range indexes leave the current sprite in place.
		if (GuideIndex < m_GuideSprites.Length) {
			m_GuideImage.sprite = m_GuideSprites [GuideIndex];
		}
		
		m_transform.FindChild ("Button_NextGuide").gameObject.SetActive (false);
	}

	public void ChangeGuide ()
	{
		
		AudioManager.GetInstance().PlayerAudio_UIButtonClick();
		// Wraps to the first sprite: with 3 sprites, index 2 becomes 0.
		GuideIndex = (GuideIndex + 1) % m_GuideSprites.Length;
		m_GuideImage.sprite = m_GuideSprites [GuideIndex];
	}
	
	IEnumerator ButtonMoveIn ()
	{
		// Waits one frame before playing the button animation.
		yield return 0;
		m_ButtonAnimation.Play ("Button_MoveIn");
		m_ButtonAnimation.wrapMode = WrapMode.Once;
		
		yield return new WaitForSeconds (0.5f);
		isEnd = false;
	}
	
	public void ClosePopup ()
	{
		if (isEnd) {
			return;
		}
		
		AudioManager.GetInstance().PlayerAudio_UIButtonClick();
		isEnd = true;
		StartCoroutine (_ClosePopup ());
	}
	
	IEnumerator _ClosePopup ()
	{
		m_ButtonAnimation.Play ("Button_MoveOut");
		m_ButtonAnimation.wrapMode = WrapMode.Once;
		
		yield return new WaitForSeconds (0.3f);
		iTween.FadeTo (gameObject, 0, 0.5f);
		
		yield return new WaitForSeconds (0.3f);
		
		// The unpausing is skipped if the game has left the Playing state while the popup was
		// open.
		if (GameMaster.instance.m_GameState == GameState.Playing) {
			GameMaster.instance.m_CurrentPlayer.GetComponent<TouchControl> ().SetPauseGame (false);
			GameObject[] m_Enemies = GameObject.FindGameObjectsWithTag ("Enemy");
			for (int i=0,temp = m_Enemies.Length; i<temp; i++) {
				m_Enemies [i].GetComponent<enmeyControl> ().SetPauseGame (false);
			}
			
			GameObject[] m_Traps = GameObject.FindGameObjectsWithTag ("Trap");
			for (int i=0,temp = m_Traps.Length; i<temp; i++) {
				m_Traps [i].GetComponent<TrapManager> ().SetPauseGame (false);
			}
			
			m_transform.parent.FindChild ("TrapMaker").GetComponent<TrapMaker> ().SetTrapPause (false);
		}
		yield return new WaitForSeconds (0.2f);
		// Reached 0.8 s after closing starts, when the 0.5 s fade begun at 0.3 s has finished.
		Destroy (gameObject);
	}
}
