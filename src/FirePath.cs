/*
 * Destroys its game object 0.85 seconds after Start, through a coroutine.
 */
using UnityEngine;
using System.Collections;

public class FirePath : MonoBehaviour
{

    private void Start()
    {
        StartCoroutine(waitToDead());
    }

    IEnumerator waitToDead()
    {
        yield return new WaitForSeconds(0.85f);
        Destroy(gameObject);
    }
}
