/*
 * Makes the SteadyBeetCon on the same object fire a hado every 2.5 seconds in its current facing,
 * alternating power 1 and power 2, by restarting its own coroutine indefinitely.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HadoDummyScript : MonoBehaviour
{
    private SteadyBeetCon beetScript;
    void Awake()
    {
        beetScript = GetComponent<SteadyBeetCon>();
        StartCoroutine(AutoHado());
    }
    IEnumerator AutoHado()
    {
        yield return new WaitForSeconds(2.5f);
        beetScript.Hado(Vector2.right * beetScript.theOrienter, 1);
        yield return new WaitForSeconds(2.5f);
        beetScript.Hado(Vector2.right * beetScript.theOrienter, 2);
        StartCoroutine(AutoHado());
    }
}
