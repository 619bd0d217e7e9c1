/*
 * Every 0.1 seconds, it clones the assigned player at the player's current position and logs how
 * many clones came before, with no end.
 */
using UnityEngine;
using System.Collections;

public  class Test19 :  MonoBehaviour
{
    public GameObject m_player;
    private int count;

    private void Start ()
    {
        StartCoroutine(create());
    }

 

    private IEnumerator create ()
    {
        yield return new WaitForSeconds(0.1f);
        count++;
        // Logs the count before this spawn, so the first clone logs 0.
        Debug.Log(count - 1);
        Instantiate(m_player, m_player.transform.position, Quaternion.identity);
        // Starts a fresh copy of itself, so spawning repeats without end.
        StartCoroutine(create());
    }
}
