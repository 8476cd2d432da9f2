/*
 * Drives the SteadyBeetCon on the same GameObject through a repeating horn routine in place of
 * player input. After a two-second delay, DemoReally alternates short HornUp and HornDown taps,
 * then one long press of each, turns around and starts itself again, so it keeps running until the
 * GameObject is destroyed or deactivated.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AttackSenseiScript : MonoBehaviour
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
        // Each tap lasts lV2AttackThresh divided by ten, well below the threshold. The two long
        // presses further down exceed it by half a second. Each press has its matching release.
        yield return new WaitForSeconds(beetScript.lV2AttackThresh/10);
        beetScript.ReleaseHornUp();

        yield return new WaitForSeconds(.25f);
        beetScript.HornDownPress();
        yield return new WaitForSeconds(beetScript.lV2AttackThresh / 10);
        beetScript.ReleaseHornDown();

        yield return new WaitForSeconds(.25f);
        beetScript.HornUpPress();
        yield return new WaitForSeconds(beetScript.lV2AttackThresh / 10);
        beetScript.ReleaseHornUp();

        yield return new WaitForSeconds(.25f);
        beetScript.HornDownPress();
        yield return new WaitForSeconds(beetScript.lV2AttackThresh / 10);
        beetScript.ReleaseHornDown();

        yield return new WaitForSeconds(.25f);
        beetScript.HornUpPress();
        yield return new WaitForSeconds(beetScript.lV2AttackThresh + 0.5f);
        beetScript.ReleaseHornUp();
        yield return new WaitForSeconds(.5f);

        beetScript.HornDownPress();
        yield return new WaitForSeconds(beetScript.lV2AttackThresh + 0.5f);
        beetScript.ReleaseHornDown();
        yield return new WaitForSeconds(1f);

        beetScript.AboutFace();

        // The restart is the last statement, so the finished coroutine ends as the new one begins
        // and copies do not pile up.
        StartCoroutine(DemoReally());
    }
}
