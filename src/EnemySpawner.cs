/*
 * Spawns beetToSpawn once a square probe around this spawner has touched and then cleared a death
 * barrier, and then destroys itself. Start builds the square from checkSize and polls FindWall
 * every 0.25 s. After the first barrier hit, polling switches to LoseWall every 0.05 s. The
 * spawned beetle can be turned around, and it can carry a KillMeCameraMover that moves the camera
 * when the beetle is destroyed.
 */
using System;
using Rewired;
using UnityEngine;

public class EnemySpawner : MonoBehaviour
{
    private void Start()
    {
        // Example: checkSize 2 at (5, 3) gives corners NW (4, 4), NE (6, 4), SW (4, 2) and SE (6,
        // 2).
        float halfSize = this.checkSize / 2f;
        this.cornerNW = new Vector2(base.transform.position.x - halfSize, base.transform.position.y + halfSize);
        this.cornerNE = new Vector2(base.transform.position.x + halfSize, base.transform.position.y + halfSize);
        this.cornerSW = new Vector2(base.transform.position.x - halfSize, base.transform.position.y - halfSize);
        this.cornerSE = new Vector2(base.transform.position.x + halfSize, base.transform.position.y - halfSize);
        base.InvokeRepeating("FindWall", 1f, 0.25f);
        base.GetComponent<SpriteRenderer>().sprite = null;
    }

    private void FindWall()
    {
        // The corners are world points computed once in Start, so moving the spawner later does
        // not move the probe. Both diagonals are tested against the arena-bounds layer only, and
        // the NW to SE hit wins when both diagonals hit.
        RaycastHit2D nwSeHit = Physics2D.Linecast(this.cornerNW, this.cornerSE, (1 << SkullptorScript.LAYER_ARENABOUNDS));
        RaycastHit2D swNeHit = Physics2D.Linecast(this.cornerSW, this.cornerNE, (1 << SkullptorScript.LAYER_ARENABOUNDS));
        if (nwSeHit.collider != null)
        {
            this.CheckCollision(nwSeHit.collider.transform);
        }
        else if (swNeHit.collider != null)
        {
            this.CheckCollision(swNeHit.collider.transform);
        }
    }

    private void CheckCollision(Transform form)
    {
        // A hit on that layer without an InstantDeathBarrierScript leaves FindWall polling
        // unchanged.
        if (form.GetComponent<InstantDeathBarrierScript>() != null)
        {
            base.CancelInvoke("FindWall");
            base.InvokeRepeating("LoseWall", 0.05f, 0.05f);
        }
    }

    private void LoseWall()
    {
        RaycastHit2D nwSeHit = Physics2D.Linecast(this.cornerNW, this.cornerSE, (1 << SkullptorScript.LAYER_ARENABOUNDS));
        RaycastHit2D swNeHit = Physics2D.Linecast(this.cornerSW, this.cornerNE, (1 << SkullptorScript.LAYER_ARENABOUNDS));
        // Spawns only when both diagonals are clear of the whole layer, not just of the barrier
        // found earlier.
        if (nwSeHit.collider == null && swNeHit.collider == null)
        {
            this.SpawnCharge();
            base.CancelInvoke("LoseWall");
        }
    }

    private void SpawnCharge()
    {
        Transform spawned = UnityEngine.Object.Instantiate<Transform>(this.beetToSpawn, base.transform.position, Quaternion.identity);
        if (!this.faceLeft)
        {
            spawned.GetComponent<SteadyBeetCon>().AboutFace();
        }
        if (this.moveCameraOnDeath)
        {
            spawned.gameObject.AddComponent<KillMeCameraMover>();
            spawned.GetComponent<KillMeCameraMover>().newCameraPosition = this.deathNewCameraPosition;
            spawned.GetComponent<KillMeCameraMover>().cameraMoveTime = this.deathCameraMoveTime;
        }
        UnityEngine.Object.Destroy(base.gameObject);
    }

    public bool faceLeft = true;

    public Transform beetToSpawn;

    public float checkSize;

    private Vector2 cornerNW;

    private Vector2 cornerNE;

    private Vector2 cornerSW;

    private Vector2 cornerSE;

    public bool moveCameraOnDeath;

    public Vector3 deathNewCameraPosition;

    public float deathCameraMoveTime;
}
