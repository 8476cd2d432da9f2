/*
 * Loops a two-horn demo on the SteadyBeetCon beside it after a two-second delay. Each half holds
 * one horn past lV2AttackThresh, then adds the other horn before releasing both.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CancelAttackSenseiScript : MonoBehaviour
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

        StartCoroutine(DemoReally());
    }

    private IEnumerator DemoReally()
    {
        beetScript.HornUpPress();
        yield return new WaitForSeconds(beetScript.lV2AttackThresh + .4f);

        // The second horn is pressed while the first is still held, 0.4 seconds past the
        // threshold. Both are released together 0.1 seconds later.
        beetScript.HornDownPress();
        yield return new WaitForSeconds(.1f);

        beetScript.ReleaseHornUp();
        beetScript.ReleaseHornDown();
        yield return new WaitForSeconds(.5f);


        // This is the mirror of the first half: HornDown is held first and HornUp is added on top.
        beetScript.HornDownPress();
        yield return new WaitForSeconds(beetScript.lV2AttackThresh + .4f);

        beetScript.HornUpPress();
        yield return new WaitForSeconds(.1f);

        beetScript.ReleaseHornUp();
        beetScript.ReleaseHornDown();
        yield return new WaitForSeconds(1f);

        beetScript.AboutFace();

        StartCoroutine(DemoReally());
    }
}
