/*
 * Shows a localized guide for index 1 or 2. The guide is registered with GameMaster as a quit-able
 * UI, and initGuide must run before Start. The bar and curtain animate in, then a frozen Spine
 * animation starts after 0.5 s. A close button appears 2.5 s after that. Pressing it unpauses the
 * player, fades everything out, resumes game movement, unregisters the UI, and destroys the guide.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class GuideManager3 : MonoBehaviour
{
	/// <summary>
	/// Rows are guide index minus one; columns are the integer value of the game language.
	/// </summary>
	string[,] m_GuideTexts = new string[,] {{"Don't be caught","别被积木怪抓住","別被積木怪抓住"},{"Use the trap to drop it","使用陷阱甩掉它","使用陷阱甩掉它"}};
	string[] m_Text_Close = new string[]{"Close","关闭","關閉"};

	GameObject m_Curtain;
	GameObject m_ButtonClose;
	Transform m_transform;
	Transform m_Popup;
	int GuideIndex;
	Text m_GuideText;
	Text m_CloseText;
	Animation m_Animation;
	Animation m_ButtonAnimation;
	SkeletonAnimation m_GuideAnimation;
	bool isEnd;
	QuitUI m_ui = new QuitUI();
	void Start ()
	{
		isEnd = true;
		m_transform = transform;
		StartCoroutine (ButtonMoveIn ());
		m_ui.m_type = UIPopups.Guide;
		m_ui.m_UI = gameObject;
		GameMaster.instance.AddQuitUI(m_ui);
	}
	
	public void initGuide (int index)
	{
		// Clamps to 1..2 so the row index is 0 or 1. For example, index 5 becomes 2 and selects
		// row 1.
		if(index <1){
			index = 1;
		}else if(index > 2){
			index = 2;
		}
		m_transform = transform;
		GuideIndex = index;
		m_Animation = m_transform.GetComponent<Animation> ();
		m_GuideText = m_transform.FindChild ("Image_Up").FindChild ("Text_Guide").GetComponent<Text> ();
		m_Curtain = m_transform.FindChild ("Curtain").gameObject;

		int languageIndex = (int)Single.GetInstance().CheckGameLanguage();
		m_GuideText.text = m_GuideTexts[GuideIndex-1,languageIndex];
		m_Popup = m_transform.FindChild("Popup");
		m_ButtonClose = m_Popup.FindChild("Button_Close").gameObject;
		m_CloseText = m_ButtonClose.transform.FindChild("Text_Close").GetComponent<Text>();
		m_CloseText.text = m_Text_Close[languageIndex];
		// Non-zero language columns get a fixed font size of 65 for the close label.
		if(languageIndex >0){
			m_CloseText.fontSize = 65;
		}


		m_ButtonAnimation = m_ButtonClose.GetComponent<Animation>();
		m_GuideAnimation = m_Popup.FindChild("GuideAnim").GetComponent<SkeletonAnimation>();
		// Keeps the guide animation frozen until ButtonMoveIn reveals the popup.
		m_GuideAnimation.timeScale = 0;
		if(GuideIndex == 2){
			// Guide 2 uses the "2" animation on track 1 and is moved 40 units down.
			m_GuideAnimation.state.SetAnimation(1,"2",true);
			m_GuideAnimation.transform.localPosition += Vector3.down*40;
		}
		m_Popup.gameObject.SetActive(false);
	}
	
	IEnumerator ButtonMoveIn ()
	{
		m_Animation.Play ("GuideBar_MoveIn");
		m_Animation.wrapMode = WrapMode.Once;
		iTween.FadeTo (m_Curtain, iTween.Hash ("a", 0.7f, 
		                                     "easetype", iTween.EaseType.easeOutCirc, 
		                                     "time", 0.6f));
		yield return new WaitForSeconds (0.5f);
		
		m_Popup.gameObject.SetActive(true);
		m_GuideAnimation.timeScale = 1;
		// The close button stays hidden for 2.5 s while the animation plays, so the guide cannot
		// be dismissed before then.
		m_ButtonClose.SetActive(false);
		iTween.FadeFrom(m_Popup.gameObject,0,0.5f);
		yield return new WaitForSeconds(2.5f);

		m_ButtonClose.SetActive(true);
		m_ButtonAnimation.Play ("Button_MoveIn");
		m_ButtonAnimation.wrapMode = WrapMode.Once;

		// Closing is armed and the press handler is attached 3 s after Start.
		isEnd = false;
		addListener (m_ButtonClose);

	}
	
	public void ClosePopup ()
	{
		if (isEnd) {
			return;
		}
		isEnd = true;
		
		m_Curtain.GetComponent<Image> ().raycastTarget = false;
		
		StartCoroutine (_ClosePopup ());
	}
	
	IEnumerator _ClosePopup ()
	{
		iTween.FadeTo (m_Curtain, iTween.Hash ("a", 0.0f, 
		                                     "easetype", iTween.EaseType.easeOutCirc, 
		                                     "time", 0.4f));
		m_Animation.Play ("GuideBar_MoveOut");
		m_Animation.wrapMode = WrapMode.Once;
		m_ButtonAnimation.Play ("Button_MoveOut");
		m_ButtonAnimation.wrapMode = WrapMode.Once;
		
		GameMaster.instance.m_PlayerControl.SetPauseGame(false);
		
		yield return new WaitForSeconds (0.3f);
		iTween.FadeTo(gameObject,0,0.5f);
		yield return new WaitForSeconds (0.2f);
		GameMaster.instance.ResumeGameMove ();
		// Unregistered just before destruction, matching the AddQuitUI call in Start.
		GameMaster.instance.RemoveQuitUI(m_ui);
		Destroy(gameObject);
	}

	void addListener (GameObject m_obj)
	{
		EventTriggerListener.Get (m_obj).onDown = OnButtonDown;
	}
	
	void OnButtonDown (GameObject go)
	{
		if (go == m_ButtonClose) {
			ClosePopup ();
		}
	}
}
