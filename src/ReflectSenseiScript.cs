/*
 * Makes a beetle demonstrate defence by driving its SteadyBeetCon. After a 2-second pause it
 * checks every 0.1 s for a bugsplosion collider from another object near it. On each hit it
 * switches between two reactions: a horn press (WaitToDeflect, then DeflectFollowthrough) and a
 * wing trigger (WaitToReflect). Only one of the two polling methods is scheduled at a time,
 * because each cancels itself and schedules the other. CoolDecision sets decisionCooling for 1 s
 * on every hit, so the next poll cannot react to the same blast.
 */
using UnityEngine;

public class ReflectSenseiScript : MonoBehaviour {
    SteadyBeetCon beetScript;

    /// <summary>
    /// True for 1 s after each reaction; both polling methods skip detection while it is set.
    /// </summary>
    bool decisionCooling;

    void Awake()
    {
        beetScript = GetComponent<SteadyBeetCon>();
        StartCoroutine(FirstPause());
    }

    System.Collections.IEnumerator FirstPause()
    {
        yield return new WaitForSeconds(2.0f);
        InvokeRepeating("WaitToDeflect", 0.1f, 0.1f);
    }

    void WaitToDeflect()
    {
        // While grounded and not bracing, the body is held crouched at vertical input -1. When
        // airborne the input is zeroed, and in the bracing stance it is left as it was.
        if (beetScript.feetOnGround)
        {
            if (beetScript.currentStance != SteadyBeetCon.STANCE_BRACING && decisionCooling == false)
            {
                beetScript.bodyVertInput = -1;
                // The search box is offset forward: it runs from 1 unit behind to 2 units ahead,
                // and 1.5 units above and below the centre.
                Collider2D[] atkContacts = Physics2D.OverlapAreaAll((Vector2)transform.position + new Vector2(-1, -1.5f), (Vector2)transform.position + new Vector2(2, 1.5f), 1 << SkullptorScript.LAYER_BUGSPLOSION);
                foreach (Collider2D hazCheck in atkContacts)
                {
                    // Colliders under this beetle's own root are skipped, so its own hitbox never
                    // triggers a reaction.
                    if (hazCheck.transform.root.gameObject != transform.root.gameObject)
                    {
                        StartCoroutine(CoolDecision());
                        // The cooldown starts before the follow-through, so the reflect poll
                        // scheduled at its end stays blocked until the 1 s has passed.
                        CancelInvoke("WaitToDeflect");
                        StartCoroutine(DeflectFollowthrough());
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

    System.Collections.IEnumerator DeflectFollowthrough()
    {
        // Random.Range with int bounds excludes the max, so this is an even choice between a
        // downward and an upward horn press.
        if (Random.Range(0, 2) > 0)
        {
            beetScript.HornDownPress();
            yield return new WaitForSeconds(0.01f);
            beetScript.ReleaseHornDown();
        }
        else
        {
            beetScript.HornUpPress();
            yield return new WaitForSeconds(0.01f);
            beetScript.ReleaseHornUp();
        }
        InvokeRepeating("WaitToReflect", 0.1f, 0.1f);
    }



    void WaitToReflect()
    {
        if (beetScript.feetOnGround)
        {
            if (beetScript.currentStance != SteadyBeetCon.STANCE_BRACING && decisionCooling == false)
            {
                beetScript.bodyVertInput = -1;
                // Unlike the deflect box, this one is symmetric: 1.5 units in every direction.
                Collider2D[] atkContacts = Physics2D.OverlapAreaAll((Vector2)transform.position + new Vector2(-1.5f, -1.5f), (Vector2)transform.position + new Vector2(1.5f, 1.5f), 1 << SkullptorScript.LAYER_BUGSPLOSION);
                foreach (Collider2D hazCheck in atkContacts)
                {
                    if (hazCheck.transform.root.gameObject != transform.root.gameObject)
                    {
                        StartCoroutine(CoolDecision());
                        beetScript.WingTrigger();
                        CancelInvoke("WaitToReflect");
                        InvokeRepeating("WaitToDeflect", 0.1f, 0.1f);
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

    System.Collections.IEnumerator CoolDecision()
    {
        decisionCooling = true;
        yield return new WaitForSeconds(1.0f);
        decisionCooling = false;
    }
}
