/*
 * Collects this pickup when a living player's bug-layer collider touches it. The sound plays and
 * the pickup is destroyed for any such player. The rupee count rises only when that player is not
 * a beetBot.
 */
using UnityEngine;

public class RupeeScript : MonoBehaviour {
    
    void OnTriggerEnter2D(Collider2D col) {
        SteadyBeetCon myBeet = col.transform.root.GetComponent<SteadyBeetCon>();
        if (myBeet != null) {
            if (col.gameObject.layer == SkullptorScript.LAYER_BUG && !myBeet.amDead && myBeet.playerNumber > 0) {
                SkullptorScript.theSkullptor.PlaySound(SkullptorScript.theSkullptor.sfxRupee);
                if (myBeet.playerNumber > 0 && !myBeet.beetBot) {
                    SkullptorScript.theSkullptor.rupeesGot++;
                }
                Destroy(gameObject);
            }
        }
    }
}
