using UnityEngine;

/// <summary>
/// Glb
/// One global component of type T, created on first use on its own object that survives scene
/// loads. The object is named after T, so the native side can send messages to it by name.
/// </summary>
public static class Glb<T> where T : Component
{
	private static T m_Inst;

	public static T Inst
	{
		get
		{
			if (m_Inst == null)
			{
				GameObject go = new GameObject(typeof(T).Name);
				Object.DontDestroyOnLoad(go);
				m_Inst = go.AddComponent<T>();
			}
			return m_Inst;
		}
	}
}
