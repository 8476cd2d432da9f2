/*
 * After a two-second pause and a short step right, loops HornUp and HornDown presses of randomized
 * length on the SteadyBeetCon beside it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DestructionSenseiScript : MonoBehaviour
{
    private SteadyBeetCon beetScript;

    private void Awake()
    {
        beetScript = GetComponent<SteadyBeetCon>();
        StartCoroutine(FirstPause());
    }

    private IEnumerator FirstPause()
    {
        yield return new WaitForSeconds(2f);

        beetScript.bodyHorzInput = 0.5f;
        yield return new WaitForSeconds(0.6f);
        beetScript.bodyHorzInput = 0;

        yield return new WaitForSeconds(0.1f);

        StartCoroutine(DemoReally());
    }

    private IEnumerator DemoReally()
    {
        yield return new WaitForSeconds(.25f);

        beetScript.HornUpPress();
        // Random.Range with floats includes both ends. With a threshold of 1, a hold lasts between
        // 0.9 and 1.75 seconds, so some presses fall just short of lV2AttackThresh.
        yield return new WaitForSeconds(beetScript.lV2AttackThresh + Random.Range(-.1f, .75f));
        beetScript.ReleaseHornUp();

        yield return new WaitForSeconds(.5f);
        beetScript.HornDownPress();
        yield return new WaitForSeconds(beetScript.lV2AttackThresh + Random.Range(-.1f, .75f));
        beetScript.ReleaseHornDown();

        yield return new WaitForSeconds(1f);

        StartCoroutine(DemoReally());
    }
}
