/*
 * Removes its object timeToDestroy seconds after each enable, either by deactivating it
 * (onlyDesactivate, which takes precedence) or by destroying it through Manager_Storage or Unity's
 * Destroy. Because the timer starts in OnEnable, re-enabling the object restarts it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TimedDestroyScript : MonoBehaviour
{
    public float timeToDestroy;
    public bool newDestroy;
    public bool onlyDesactivate;

    private void OnEnable()
    {
        StartCoroutine(SelfDestroy());
    }

    IEnumerator SelfDestroy()
    {
        yield return new WaitForSeconds(timeToDestroy);
        if (!onlyDesactivate)
        {
            if (!newDestroy)
            {
                Destroy(gameObject);
            }
            else
            {
                Manager_Storage.NewDestroy(gameObject);
            }
        }
        else
        {
            gameObject.SetActive(false);
        }
        
    }
}
