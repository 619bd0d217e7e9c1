/*
 * Stand-in for UnityEngine.AI's NavMeshAgent and NavMeshObstacle. There is no navigation mesh: an
 * enabled agent walks straight at its destination at its speed, keeping its height; disabling it
 * drops the path. The obstacle only exists.
 */
using System;

namespace UnityEngine.AI
{
	public class NavMeshAgent : Behaviour, Host.ITickable
	{
		public float speed = 3.5f;
		public float acceleration = 8f;
		public float radius = 0.5f;
		public float height = 2f;
		[NonSerialized] bool m_HasPath;
		[NonSerialized] Vector3 m_Destination;

		public bool SetDestination(Vector3 target)
		{
			if (!isActiveAndEnabled)
			{
				Debug.LogError("\"SetDestination\" can only be called on an active agent that has been placed on a NavMesh.");
				return false;
			}
			m_Destination = target;
			m_HasPath = true;
			return true;
		}

		void Host.ITickable.Tick(float deltaTime)
		{
			if (!gameObject.activeInHierarchy) return;
			if (!m_Enabled) { m_HasPath = false; return; }
			if (!m_HasPath) return;
			Vector3 pos = transform.position;
			Vector3 to = new Vector3(m_Destination.x - pos.x, 0f, m_Destination.z - pos.z);
			float step = speed * deltaTime;
			if (to.magnitude <= step)
			{
				transform.position = new Vector3(m_Destination.x, pos.y, m_Destination.z);
				m_HasPath = false;
			}
			else transform.position = pos + to.normalized * step;
		}
	}

	public class NavMeshObstacle : Behaviour { }
}
