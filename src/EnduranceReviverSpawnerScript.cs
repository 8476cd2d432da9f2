/*
 * Keeps one reviver powerup at this spawner outside ultra mode. It spawns one at once, then polls
 * every 0.01 seconds; when the reviver is gone, it schedules a replacement after a wait that grows
 * by 10 seconds with each respawn. reviverSpawning ensures that only one delayed respawn is
 * pending at a time. Polling stops for good once the level manager reports that the apocalypse has
 * triggered.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnduranceReviverSpawnerScript : MonoBehaviour {
    private GameObject myReviver;
    private float reviverWaitTime = 10f;
    private float reviverIncrementAmount = 10f;
    private bool reviverSpawning = false;

    void Awake() {
        // The spawner's own sprite is removed at runtime, so only the reviver it spawns is
        // visible.
        Destroy(GetComponent<SpriteRenderer>());
        if (!SkullptorScript.theSkullptor.ultraMode) {
            SpawnReviver();
            InvokeRepeating("CheckReviverRespawn", 0.01f, 0.01f);
        }
    }

    void CheckReviverRespawn() {
        // While no level manager exists, each poll does nothing, so respawning is paused.
        if (SkullptorScript.theSkullptor.levelManager != null) {
            if (!SkullptorScript.theSkullptor.levelManager.apocTriggered) {
                if (myReviver == null) {
                    if (!reviverSpawning) {
                        reviverSpawning = true;
                        StartCoroutine(CallReviverSpawn());
                    }
                }
            } else {
                CancelInvoke("CheckReviverRespawn");
            }
        }
    }

    IEnumerator CallReviverSpawn() {
        yield return new WaitForSeconds(reviverWaitTime);
        SpawnReviver();
        // The first delayed respawn waits 10 seconds, the next 20, then 30, and so on.
        reviverWaitTime = reviverWaitTime + reviverIncrementAmount;
    }

    void SpawnReviver() {
        if (myReviver == null) {
            myReviver = SkullptorScript.theSkullptor.SpawnPowerup(PowerupScript.PUP_REVIVER, transform.position, Vector2.zero);
            // The reviver is made kinematic so that physics does not move it away from the
            // spawner.
            myReviver.GetComponent<Rigidbody2D>().isKinematic = true;
            reviverSpawning = false;
        }
    }
}
