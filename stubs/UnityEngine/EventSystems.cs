/*
 * Stand-in for UnityEngine.EventSystems: the pointer handler interfaces and the event system that
 * hands a finger's down, up and click to the UI object under it, or to the nearest parent that
 * handles it, as ExecuteEvents does.
 */
using System;

namespace UnityEngine.EventSystems
{
	public interface IEventSystemHandler { }
	public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
	public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
	public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }

	public class PointerEventData { }

	public static class EventSystem
	{
		public static bool PointerDown(GameObject target) { return Execute<IPointerDownHandler>(target, (h, e) => h.OnPointerDown(e)); }
		public static bool PointerUp(GameObject target) { return Execute<IPointerUpHandler>(target, (h, e) => h.OnPointerUp(e)); }
		public static bool PointerClick(GameObject target) { return Execute<IPointerClickHandler>(target, (h, e) => h.OnPointerClick(e)); }

		static bool Execute<T>(GameObject target, Action<T, PointerEventData> handle) where T : class
		{
			for (Transform t = target.transform; t != null; t = t.parent)
			{
				bool handled = false;
				PointerEventData data = new PointerEventData();
				foreach (Component c in t.gameObject.m_Components.ToArray())
				{
					T h = c as T;
					Behaviour b = c as Behaviour;
					if (h == null || c.m_Destroyed || (b != null && !b.isActiveAndEnabled)) continue;
					handled = true;
					try { handle(h, data); }
					catch (Exception e) { Host.Engine.LogException(e); }
				}
				if (handled) return true;
			}
			return false;
		}
	}
}
