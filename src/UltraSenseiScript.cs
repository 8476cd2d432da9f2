/*
 * Repeats a horn demo after a 2-second pause. The beetle makes an up attack and then a down
 * attack, each held for lV3AttackThresh plus 0.05 s, then turns with AboutFace and starts again.
 */
using UnityEngine;

public class UltraSenseiScript : MonoBehaviour {
    SteadyBeetCon beetScript;

    void Awake()
    {
        beetScript = GetComponent<SteadyBeetCon>();
        StartCoroutine(FirstPause());
    }

    System.Collections.IEnumerator FirstPause()
    {
        yield return new WaitForSeconds(2.0f);
        StartCoroutine(DemoReally());
    }

    System.Collections.IEnumerator DemoReally()
    {
        beetScript.HornUpPress();
        yield return new WaitForSeconds(beetScript.lV3AttackThresh + 0.05f);
        beetScript.ReleaseHornUp();
        yield return new WaitForSeconds(0.5f);
        beetScript.HornDownPress();
        yield return new WaitForSeconds(beetScript.lV3AttackThresh + 0.05f);
        beetScript.ReleaseHornDown();
        yield return new WaitForSeconds(1.0f);
        beetScript.AboutFace();
        // Each restart launches a new coroutine as this one finishes, so only one loop runs at a
        // time.
        StartCoroutine(DemoReally());
    }
}
