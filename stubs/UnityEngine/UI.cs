/*
 * Stand-in for UnityEngine.UI (uGUI): Graphic, Text, Image, Button, ScrollRect and
 * GraphicRaycaster hold what the scripts set; nothing is drawn. A Button runs its onClick when it
 * is clicked (see UnityEngine.EventSystems).
 */
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class Graphic : MonoBehaviour
	{
		public Color color = Color.white;
		public bool raycastTarget = true;
	}

	public class Text : Graphic
	{
		public string text = string.Empty;
		public int fontSize = 14;
	}

	public class Image : Graphic
	{
		public Sprite sprite;
		public float fillAmount = 1f;

		public void SetNativeSize() { }
	}

	public class Button : MonoBehaviour, IPointerClickHandler
	{
		[Serializable]
		public class ButtonClickedEvent : UnityEvent { }

		public ButtonClickedEvent onClick = new ButtonClickedEvent();

		public void OnPointerClick(PointerEventData eventData)
		{
			if (isActiveAndEnabled) onClick.Invoke();
		}
	}

	public class ScrollRect : MonoBehaviour
	{
		public bool vertical = true;
	}

	public class GraphicRaycaster : MonoBehaviour { }
}
