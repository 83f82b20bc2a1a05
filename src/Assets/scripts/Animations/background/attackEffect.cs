/*
 * Removes a referenced effect object shortly after it appears, waiting 0.1 seconds in a coroutine
 * before destroying it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class attackEffect : MonoBehaviour
{

    [SerializeField] private GameObject effect;
    // Update is called once per frame
    void Update()
    {
        StartCoroutine(destroying());
    }
    IEnumerator destroying()
    {
        yield return new WaitForSeconds(.1f);
        Destroy(effect);
    }
}
