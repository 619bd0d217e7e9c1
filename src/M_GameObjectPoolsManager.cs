/*
 * Pools enemy objects under one persistent manager. SpawnAnEnemy takes an inactive enemy if one
 * exists, reactivating and resetting it, or otherwise instantiates the prefab loaded in Awake.
 * DespawnAnEnemy deactivates an enemy and moves it to the inactive list for reuse.
 */
using UnityEngine;
using System.Collections;

public class M_GameObjectPoolsManager : MonoBehaviour
{

    //instance
    static M_GameObjectPoolsManager instance = null;

    public static M_GameObjectPoolsManager GetInstance()
    {
        if (instance == null)
        {
            GameObject GO = new GameObject("M_GameObjectPoolsManager");
            DontDestroyOnLoad(GO);
            instance = GO.AddComponent<M_GameObjectPoolsManager>();
        }
        return instance;
    }
    
    //pool class


    Transform m_transform;

    GameObject Pre_Enemy = null;

    System.Collections.ArrayList Inactive_Enemies = new System.Collections.ArrayList();
    System.Collections.ArrayList Active_Enemies = new System.Collections.ArrayList();

    GameObject newGameObject = null;


    // Use this for initialization
    void Awake()
    {
        // Awake runs inside AddComponent, so the prefab is already loaded when GetInstance
        // returns.
        m_transform = transform;

        Pre_Enemy = (GameObject)
        Resources.Load("PoolObject/Enemy_animation");
    }

    public GameObject SpawnAnEnemy(Vector3 m_Pos, Quaternion m_Rotation)
    {
        newGameObject = null;

        if (Inactive_Enemies.Count > 0)
        {
            newGameObject = (GameObject)Inactive_Enemies[0];
            Inactive_Enemies.Remove(newGameObject);

            newGameObject.SetActive(true);
            newGameObject.GetComponent<enmeyControl>().resetEnemy();
        }
        else
        {
            newGameObject = (GameObject)Instantiate(Pre_Enemy, m_Pos, m_Rotation);
        }

        // Position and rotation are set again here because a reused enemy is still wherever it was
        // despawned.
        newGameObject.transform.position = m_Pos;
        newGameObject.transform.rotation = m_Rotation;

        Active_Enemies.Add(newGameObject);

        // Every spawned enemy is parented to the manager, which survives scene loads.
        newGameObject.transform.parent = m_transform;
        return newGameObject;
    }

    public void DespawnAnEnemy(GameObject m_Enemy)
    {
        // An enemy that isn't tracked as active is still deactivated and added to the inactive
        // list.
        if (Active_Enemies.Contains(m_Enemy))
        {
            Active_Enemies.Remove(m_Enemy);
        }
        m_Enemy.SetActive(false);
        Inactive_Enemies.Add(m_Enemy);

        Debug.Log("回收一个怪物！");
    }

}
