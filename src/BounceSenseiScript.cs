/*
 * Plays a one-time demo on the SteadyBeetCon beside it. After two seconds it nudges right at half
 * input for 0.75 seconds. It then taps HornUp with upward input held and pushes fully right.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BounceSenseiScript : MonoBehaviour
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

        yield return new WaitForSeconds(0.75f);

        beetScript.bodyHorzInput = 0;

        StartCoroutine(DemoFlips());
    }

    private IEnumerator DemoFlips()
    {
        beetScript.bodyVertInput = 1;

        beetScript.HornUpPress();
        yield return new WaitForSeconds(beetScript.lV2AttackThresh / 2);
        beetScript.ReleaseHornUp();

        yield return new WaitForSeconds(.05f);
        beetScript.bodyHorzInput = 1;

        while (beetScript.currentStance == SteadyBeetCon.STANCE_FLIP_UP) // wait until the bounce ends
        {
            yield return null;
        }

        // Once currentStance leaves STANCE_FLIP_UP the whole GameObject is removed, so the demo
        // never repeats.
        Destroy(gameObject);
    }
}
