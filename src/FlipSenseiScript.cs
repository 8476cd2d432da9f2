/*
 * Loops a flip demo on the SteadyBeetCon beside it. With upward input held, it presses each horn
 * for half of lV2AttackThresh, facing both ways. It then does paired presses where a half-length
 * press is followed quickly by a tenth-length press of the other horn. Finally it walks back to
 * its spawn x and restarts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FlipSenseiScript : MonoBehaviour
{
    private SteadyBeetCon beetScript;
    /// <summary>
    /// The spawn x, recorded in Awake, that each loop walks back to before restarting.
    /// </summary>
    private float startX;

    private void Awake()
    {
        startX = transform.position.x;

        beetScript = GetComponent<SteadyBeetCon>();
        StartCoroutine(FirstPause());
    }

    private IEnumerator FirstPause()
    {
        yield return new WaitForSeconds(2f);

        StartCoroutine(DemoFlips());
    }

    private IEnumerator DemoFlips()
    {
        // Upward input is held during the horn presses. It is cleared after the first four and set
        // again before the paired presses.
        beetScript.bodyVertInput = 1;

        beetScript.HornUpPress();
        // A half-threshold hold stays below lV2AttackThresh, unlike the +0.5 holds used by other
        // scripts.
        yield return new WaitForSeconds(beetScript.lV2AttackThresh/2);
        beetScript.ReleaseHornUp();
        yield return new WaitForSeconds(1f);

        beetScript.HornDownPress();
        yield return new WaitForSeconds(beetScript.lV2AttackThresh / 2);
        beetScript.ReleaseHornDown();

        yield return new WaitForSeconds(2f);
        // AboutFace between the pairs makes the second up/down pair run in the opposite direction.
        beetScript.AboutFace();

        beetScript.HornUpPress();
        yield return new WaitForSeconds(beetScript.lV2AttackThresh / 2);
        beetScript.ReleaseHornUp();
        yield return new WaitForSeconds(1f);

        beetScript.HornDownPress();
        yield return new WaitForSeconds(beetScript.lV2AttackThresh / 2);
        beetScript.ReleaseHornDown();

        // Dropping vertical input for two seconds separates the plain flips from the paired
        // presses that follow.
        beetScript.bodyVertInput = 0;

        yield return new WaitForSeconds(2f);
        beetScript.bodyVertInput = 1;
        yield return new WaitForSeconds(1f);


        // Time to demand quickturning to avoid a double-hop the "wrong" way at the end of the demo
        beetScript.HornUpPress();
        yield return new WaitForSeconds(beetScript.lV2AttackThresh / 2);
        beetScript.ReleaseHornUp();
        yield return new WaitForSeconds(.25f);
        
        beetScript.HornDownPress();
        // Only 0.25 seconds after the half-length HornUp, HornDown is tapped for a tenth of the
        // threshold. The order is reversed in the next pair.
        yield return new WaitForSeconds(beetScript.lV2AttackThresh / 10);
        beetScript.ReleaseHornDown();

        yield return new WaitForSeconds(1f);

        beetScript.HornDownPress();
        yield return new WaitForSeconds(beetScript.lV2AttackThresh / 2);
        beetScript.ReleaseHornDown();
        yield return new WaitForSeconds(.25f);

        beetScript.HornUpPress();
        yield return new WaitForSeconds(beetScript.lV2AttackThresh / 10);
        beetScript.ReleaseHornUp();

        // Then turn to face the other way
        beetScript.AboutFace();
        beetScript.bodyVertInput = 1;
        yield return new WaitForSeconds(1f);

        beetScript.HornUpPress();
        yield return new WaitForSeconds(beetScript.lV2AttackThresh / 2);
        beetScript.ReleaseHornUp();
        yield return new WaitForSeconds(.25f);

        beetScript.HornDownPress();
        yield return new WaitForSeconds(beetScript.lV2AttackThresh / 10);
        beetScript.ReleaseHornDown();

        yield return new WaitForSeconds(1f);

        beetScript.HornDownPress();
        yield return new WaitForSeconds(beetScript.lV2AttackThresh / 2);
        beetScript.ReleaseHornDown();
        yield return new WaitForSeconds(.25f);

        beetScript.HornUpPress();
        yield return new WaitForSeconds(beetScript.lV2AttackThresh / 10);
        beetScript.ReleaseHornUp();
        yield return new WaitForSeconds(1f);

        // Push itself to start position
        beetScript.AboutFace();
        // Vertical input is cleared before walking. The two loops approach startX from either side
        // at half input and stop once x is at or past it.
        beetScript.bodyVertInput = 0;
        yield return new WaitForSeconds(1f);

        while (transform.position.x > startX)
        {
            beetScript.bodyHorzInput = -0.5f;
            yield return null;
        }
        while (transform.position.x < startX)
        {
            beetScript.bodyHorzInput = 0.5f;
            yield return null;
        }
        beetScript.bodyHorzInput = 0;

        // Started as the last statement, so only the new loop keeps running.
        StartCoroutine(DemoFlips());
    }
}
