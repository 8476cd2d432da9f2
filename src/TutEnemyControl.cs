/*
 * Drives a tutorial enemy beetle. Once both myScript and directorScript are set, it sets speed 40.
 * In the reflect tutorial it turns patrol off and repeatedly charges up-horn presses; otherwise it
 * alternates short up and down horn taps, one every 1.25 seconds. Each loop restarts by starting a
 * new copy of itself at its end.
 */
using UnityEngine;
using System.Collections;


public class TutEnemyControl : AIControlScript
{
    public TutorialScript directorScript;


    void Awake()
    {
        canFly = false;
        StartCoroutine(WaitForMyScript());
    }

    /// <summary>
    /// Polls each frame until both references are assigned; this class assigns neither.
    /// </summary>
    IEnumerator WaitForMyScript()
    {
        while (myScript == null || directorScript == null) yield return null;
       
        myScript.playerSpeed = 40;
        if (directorScript.currentTut == TutorialScript.TUT_REFLECT)
        {
            patrol = false;
            StartCoroutine(HadoLauncher());
        }

        else StartCoroutine(AttackCycle());
    }

    IEnumerator AttackCycle()
    {
        yield return new WaitForSeconds(1.25f);
        StartCoroutine(MySlam());

        yield return new WaitForSeconds(1.25f);
        StartCoroutine(MyThrow());
        StartCoroutine(AttackCycle());
    }

    IEnumerator HadoLauncher()
    {
        myScript.bodyVertInput = -1f;

        myScript.HornUpPress();
        // Holds the up horn for lV2AttackThresh plus half a second while down input stays held,
        // then waits 2 seconds.
        yield return new WaitForSeconds(myScript.lV2AttackThresh + 0.5f);
        myScript.ReleaseHornUp();

        yield return new WaitForSeconds(2f);
        StartCoroutine(HadoLauncher());
    }

    public override IEnumerator MySlam()
    {
        myScript.HornUpPress();
        yield return new WaitForSeconds(0.1f);
        myScript.ReleaseHornUp();
    }

    public override IEnumerator MyThrow()
    {
        myScript.HornDownPress();
        yield return new WaitForSeconds(0.1f);
        myScript.ReleaseHornDown();
    }

}
