/*
 * Mirrors a beetle's attack charge level into this object's Animator "State" parameter every
 * frame, once a beetle has been assigned, and stops updating when that beetle is destroyed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BlasterTargeterScript : MonoBehaviour {
    public SteadyBeetCon myBeet;
    private Animator myAnim;
    
    void Awake() {
        myAnim = GetComponent<Animator>();
        StartCoroutine(WatchMyBeet());
    }

    IEnumerator WatchMyBeet() {
        // myBeet may be assigned after Awake runs, so the coroutine waits one frame at a time
        // until it is set.
        while (myBeet == null) {
            yield return null;
        }
        while (myBeet != null) {
            // Charge 0 gives state 0, any other value below 2 gives state 1, and 2 or more gives
            // state 2; for example, charge 3 gives state 2.
            if (myBeet.attackChargeLevel == 0) {
                myAnim.SetInteger("State", 0);
            } else if (myBeet.attackChargeLevel < 2) {
                myAnim.SetInteger("State", 1);
            } else {
                myAnim.SetInteger("State", 2);
            }
            yield return null;
        }
    }
}
