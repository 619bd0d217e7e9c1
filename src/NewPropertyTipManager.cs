/*
 * Shows a tip for a newly unlocked feature. Every child except the close button fades in, and the
 * close button animates in after one frame. InitTip fills in the level text and chooses a sprite
 * from the NewPropertyLevel value. ClosePopup animates the button out, fades the whole popup and
 * destroys it, with tweens stopped on destroy.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
public class NewPropertyTipManager : MonoBehaviour
{
	Transform m_transform;
	GameObject ButtonClose;
	GameObject m_gameObject;
	bool isEnd;
	Animation m_ButtonAnimation; 
	Text Text_Tip;
	Image Image_Tip;
	public Sprite[] m_TipImages;
	void Start (){
		m_transform = transform;
		m_gameObject = gameObject;
		for(int i=0,temp  = m_transform.childCount;i<temp;i++){
			// The close button is left out of the fade because it has its own move-in animation.
			if(m_transform.GetChild(i).name != "Button_Close"){
				iTween.FadeFrom(m_transform.GetChild(i).gameObject,0,0.6f);
			  }
		}
		 ButtonClose = m_transform.FindChild("Button_Close").gameObject;
		m_ButtonAnimation = ButtonClose.GetComponent<Animation>();
		StartCoroutine (ButtonMoveIn ());
	}
//	根据选择的属性来初始化属性界面的信息的情况
	public void InitTip(NewPropertyLevel m_newProperty){
		// Looks up its own children, so it can be called before Start.
		Text_Tip = transform.FindChild("Text_Tip").GetComponent<Text>();
		// Shows the enum's integer value as the level number.
		Text_Tip.text = "LEVEL "+(int)m_newProperty+" UNLOCK";
		Image_Tip = transform.FindChild("Image_Tip").GetComponent<Image>();
		int m_spriteIndex = 0;
		// Property7_Pencil and Property8_Lightning3U map to sprites 7 and 6, not in enum order.
		// Values not listed fall back to sprite 0. m_TipImages needs at least 9 entries for
		// Property9_Enemy3.
		if(m_newProperty == NewPropertyLevel.Property1_Lightning || m_newProperty == NewPropertyLevel.Property0_Null){
			m_spriteIndex = 0;
		}else if(m_newProperty == NewPropertyLevel.Property2_Hammer){
			m_spriteIndex = 1;
		}else if(m_newProperty == NewPropertyLevel.Property3_Skill){
			m_spriteIndex = 2;
		}else if(m_newProperty == NewPropertyLevel.Property4_Tank){
			m_spriteIndex = 3;
		}else if(m_newProperty == NewPropertyLevel.Property5_Enemy2){
			m_spriteIndex = 4;
		}else if(m_newProperty == NewPropertyLevel.Property6_Boss){
			m_spriteIndex = 5;
		}else if(m_newProperty == NewPropertyLevel.Property7_Pencil){
			m_spriteIndex = 7;
		}else if(m_newProperty == NewPropertyLevel.Property8_Lightning3U){
			m_spriteIndex = 6;
		}else if(m_newProperty == NewPropertyLevel.Property9_Enemy3){
			m_spriteIndex = 8;
		}
		Image_Tip.sprite = m_TipImages[m_spriteIndex];
	}

	IEnumerator ButtonMoveIn ()
	{
		yield return 0;
		m_ButtonAnimation.Play ("Button_MoveIn");
		m_ButtonAnimation.wrapMode = WrapMode.Once;
	}
	
	public void ClosePopup ()
	{
		// Guards against repeated presses starting the close sequence twice.
		if (isEnd) {
			return;
		}
		isEnd = true;
		StartCoroutine (_ClosePopup ());
	}
	
	IEnumerator _ClosePopup ()
	{
		
		m_ButtonAnimation.Play ("Button_MoveOut");
		m_ButtonAnimation.wrapMode = WrapMode.Once;

		yield return new WaitForSeconds (0.3f);
		
		iTween.FadeTo (m_gameObject, 0, 0.5f);
		
		yield return new WaitForSeconds (0.5f);
		
		// Reached 0.8 s after closing starts, when the 0.5 s fade has finished.
		Destroy (m_gameObject);
	}

	void OnDestroy(){
		// Stops any tween still running on this object and its children when the popup is
		// destroyed.
		iTween.Stop(m_gameObject,true);
	}
}
