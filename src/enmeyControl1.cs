/*
 * Steers an enemy's NavMeshAgent toward a fixed point each frame once ready, then sets speedState
 * from its measured horizontal speed. After death, Update only drifts the transform briefly.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.AI;

public class enmeyControl1 : MonoBehaviour
{
    private Transform m_transform;
    private NavMeshAgent m_agent;

    private float m_movSpeed = 1.0f;

    private float SpeedScale = 40.0f;

    private Vector3 laterPosition;
    private Vector3 lastPosition;

    bool isDead = false;
    bool isReady = false;

    private float deadTime = 0.55f;
    private float deadMoveTime = 0.4f;
    private Vector3 deadMoveDirection;
    private int speedState = 0;

    private float m_maxSpeed = 90.0f;
    private float m_acceleration = 120f;

    void Start()
    {
        m_transform = transform;
        m_agent = GetComponent<NavMeshAgent>();

        // Equal positions make the first speed sample zero.
        lastPosition = m_transform.position;
        laterPosition = lastPosition;
    }

    // Update is called once per frame
    void Update()
    {
        if (isDead)
        {
            if (deadMoveTime > 0)
            {
                // Drifts at deadMoveDirection per second until deadMoveTime runs out; the return
                // keeps the dead enemy from being steered.
                m_transform.position += deadMoveDirection * Time.deltaTime;
                deadMoveTime -= Time.deltaTime;
            }
            return;
        }

        if (isReady == false)
        {
            return;
        }

        MoveTo();
        aniamtionSpeed();

    }

    void MoveTo()
    {
        try
        {
            // Vector2 converts with z = 0, so the target is (20, 20, 0).
            Vector3 destination = Vector2.one * 20;
            m_agent.SetDestination(destination);
            m_agent.acceleration = m_acceleration;
            m_agent.speed = m_maxSpeed;
        }
        catch
        {
        }
    }

    bool checkCorner(Vector3 m_corner)
    {
        return Vector3.Distance(m_transform.position, m_corner) < 30;
    }

    bool checkDistance(float X, float Z, float m_distance)
    {
        // Length of (X, Z): X=3, Z=4 gives 5, so a limit of 5 returns true.
        if (Mathf.Pow(Mathf.Pow(X, 2) + Mathf.Pow(Z, 2), 0.5f) > m_distance)
        {
            return false;
        }
        return true;
    }

    void aniamtionSpeed()
    {
        laterPosition = lastPosition;
        lastPosition = m_transform.position;

        Vector3 delta = lastPosition - laterPosition;
        // Horizontal units per second: 1 unit in 0.02 s gives 50, above SpeedScale 40, so
        // speedState becomes 1; at 40 or below it falls back to 0.
        float planarSpeed = Mathf.Pow(Mathf.Pow(delta.x, 2) + Mathf.Pow(delta.z, 2), 0.5f) / Time.deltaTime;

        if (planarSpeed > SpeedScale)
        {
            if (speedState == 0)
            {
                speedState = 1;
            }
        }
        else
        {
            if (speedState == 1)
            {
                speedState = 0;
            }
        }
    }
}
