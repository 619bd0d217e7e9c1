using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// EventTriggerListener
/// Passes a UI object's pointer down, up and click on to the delegates the scripts set, with the
/// object itself. Get adds the listener when the object has none.
/// </summary>
public class EventTriggerListener : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerClickHandler
{
	public delegate void VoidDelegate(GameObject go);

	public VoidDelegate onDown;
	public VoidDelegate onUp;
	public VoidDelegate onClick;

	public static EventTriggerListener Get(GameObject go)
	{
		EventTriggerListener listener = go.GetComponent<EventTriggerListener>();
		if (listener == null)
		{
			listener = go.AddComponent<EventTriggerListener>();
		}
		return listener;
	}

	public void OnPointerDown(PointerEventData eventData)
	{
		if (onDown != null) onDown(gameObject);
	}

	public void OnPointerUp(PointerEventData eventData)
	{
		if (onUp != null) onUp(gameObject);
	}

	public void OnPointerClick(PointerEventData eventData)
	{
		if (onClick != null) onClick(gameObject);
	}
}
