/*
 * After a two-second delay, loops a demo on the SteadyBeetCon beside it: each horn is held half a
 * second past lV2AttackThresh while downward input is held. It turns around after every pair.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HadoSenseiScript : MonoBehaviour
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

        StartCoroutine(HadoDemo());
    }

    private IEnumerator HadoDemo()
    {
        // Downward input is already down when HornUp is pressed, and it stays down until half a
        // second after the release.
        beetScript.bodyVertInput = -1;

        beetScript.HornUpPress();
        yield return new WaitForSeconds(beetScript.lV2AttackThresh + 0.5f);
        beetScript.ReleaseHornUp();
        yield return new WaitForSeconds(.5f);
        beetScript.bodyVertInput = 0;
        yield return new WaitForSeconds(.5f);

        // Down is held for half a second before HornDown is pressed. It is still -1 when the loop
        // restarts.
        beetScript.bodyVertInput = -1;

        yield return new WaitForSeconds(0.5f);
        beetScript.HornDownPress();
        yield return new WaitForSeconds(beetScript.lV2AttackThresh + 0.5f);
        beetScript.ReleaseHornDown();
        yield return new WaitForSeconds(1f);

        beetScript.AboutFace();

        StartCoroutine(HadoDemo());
    }
}
