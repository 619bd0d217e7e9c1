/*
 * Drives the visuals of one shop item tile. Awake caches the tile's image, its child elements and
 * its starting world position. RefreshItem maps a ShopItemState onto the background color and the
 * visible children. MoveIn replays the entry slide from the cached position.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopItemManager : MonoBehaviour {
	private Transform m_transform;

	private Image m_ImageBottom;

	private GameObject TextUse;
	private GameObject ButtonBuy;
	private GameObject GoldNeed;
	private GameObject ItemImage;

	/// <summary>
	/// World position captured in Awake; MoveIn resets to it so an interrupted slide can't leave
	/// the tile offset.
	/// </summary>
	private Vector3 m_OrigPos;

	private Color m_Color_Normal = new Color(0.5803922f, 0.99215686f, 0.73333335f);
	private Color m_Color_Used = new Color(0.9843137f, 0.9647059f, 0.47058824f);

	void Awake () {
		m_transform = transform;

		m_OrigPos = m_transform.position;

		m_ImageBottom = m_transform.GetComponent<Image> ();

		TextUse = m_transform.FindChild ("Text_Use").gameObject;
		ButtonBuy = m_transform.FindChild ("Button_Buy").gameObject;
		GoldNeed = m_transform.FindChild ("Gold_Need").gameObject;
		ItemImage = m_transform.FindChild ("Item_Image").gameObject;
	}

	public void RefreshItem(ShopItemState m_state){
		// None hides the whole tile; every other state reactivates it before styling.
		if (m_state == ShopItemState.None) {
			gameObject.SetActive (false);
			return;
		} else {
			gameObject.SetActive (true);
		}

		// Used gets the yellow background and the "use" label; Normal shows no extras; Locked
		// shows the gold cost only; ReadyToBuy shows both the buy button and the cost.
		switch (m_state) {
		case ShopItemState.Used:
			m_ImageBottom.color = m_Color_Used;
			TextUse.SetActive (true);
			ButtonBuy.SetActive (false);
			GoldNeed.SetActive (false);
			break;

		case ShopItemState.Normal:
			m_ImageBottom.color = m_Color_Normal;
			TextUse.SetActive (false);
			ButtonBuy.SetActive (false);
			GoldNeed.SetActive (false);
			break;

		case ShopItemState.Locked:
			m_ImageBottom.color = m_Color_Normal;
			TextUse.SetActive (false);
			ButtonBuy.SetActive (false);
			GoldNeed.SetActive (true);
			break;

		case ShopItemState.ReadyToBuy:
			m_ImageBottom.color = m_Color_Normal;
			TextUse.SetActive (false);
			ButtonBuy.SetActive (true);
			GoldNeed.SetActive (true);
			break;
		}
	}

	public void ClickItem(){
		iTween.PunchScale (ItemImage, Vector3.one * 1.1f, 1f);
	}

	public void MoveIn(){
		m_transform.position = m_OrigPos;

		// Slides in from 100 units further along z, with a random 0.6 to 1.0 s duration so tiles
		// arrive staggered.
		iTween.MoveFrom (gameObject, iTween.Hash("z", m_OrigPos.z + 100 ,"easetype", iTween.EaseType.easeOutQuad, "time", Random.Range(0.6f, 1.0f)));
	}
}
