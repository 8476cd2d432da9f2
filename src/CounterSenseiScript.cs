/*
 * Makes the SteadyBeetCon on this object crouch with downward input while grounded and fire
 * WingTrigger once another bug comes near. After two seconds, WaitToBrace is polled every 0.1
 * seconds for as long as the object exists.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CounterSenseiScript : MonoBehaviour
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

        // The string must match the method name exactly, because InvokeRepeating finds WaitToBrace
        // by name.
        InvokeRepeating("WaitToBrace", .1f, .1f);
    }

    private void WaitToBrace()
    {
        if (beetScript.feetOnGround)
        {
            // Once the stance is STANCE_BRACING nothing is changed, so the downward input stays at
            // -1.
            if (beetScript.currentStance != SteadyBeetCon.STANCE_BRACING)
            {
                beetScript.bodyVertInput = -1;

                foreach (Collider2D enemyTest in Physics2D.OverlapAreaAll((Vector2)this.transform.position + new Vector2(-1.5f, -1.5f), (Vector2)this.transform.position + new Vector2(1.5f, 1.5f), 1 << SkullptorScript.LAYER_BUG))
                {
                    // Comparing root objects skips this bug's own colliders. The first foreign
                    // collider in the 3 by 3 box triggers the wing and ends the check.
                    if (enemyTest.transform.root.gameObject != this.transform.root.gameObject)
                    {
                        beetScript.WingTrigger();
                        return;
                    }
                }
            }
        }
        else
        {
            beetScript.bodyVertInput = 0;
        }
    }
}
