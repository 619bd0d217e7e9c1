/*
 * Every 0.1 seconds, it clones the assigned player at the player's current position and logs how
 * many clones came before, with no end.
 */
using UnityEngine;
using System.Collections;

public  class Test19 :  MonoBehaviour
{
    // Fields
    public GameObject m_player;
    private int count;

    // Methods
    public Test19 ()
    {
    }

    private void Start ()
    {
        base.StartCoroutine(this.create());
    }

 

    private IEnumerator create ()
    {
        yield return new WaitForSeconds(0.1f);
        this.count++;
        // Logs the count before this spawn, so the first clone logs 0.
        UnityEngine.Debug.Log(this.count - 1);
        UnityEngine.Object.Instantiate(this.m_player, this.m_player.transform.position, UnityEngine.Quaternion.identity);
        // Starts a fresh copy of itself, so spawning repeats without end.
        base.StartCoroutine(this.create());
    }
}
