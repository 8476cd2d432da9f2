/*
 * Spawns one copy of mySpawn at this spawner's position and links it to the EncounterTriggerScript
 * on this object's root by attaching an EncounterActorScript. The spawned root must carry a
 * SteadyBeetCon when faceLeft is false, because AboutFace is then called on it.
 */
using System;
using Rewired;
using UnityEngine;

public class EncounterSpawnerScript : MonoBehaviour
{
    private void Awake()
    {
        // Clearing the sprite makes the spawner invisible during play.
        base.GetComponent<SpriteRenderer>().sprite = null;
        this.motherScript = base.transform.root.GetComponent<EncounterTriggerScript>();
    }

    public void SpawnMySpawn()
    {
        Transform spawned = UnityEngine.Object.Instantiate<Transform>(this.mySpawn, base.transform.position, Quaternion.identity);
        spawned.gameObject.AddComponent<EncounterActorScript>();
        spawned.gameObject.GetComponent<EncounterActorScript>().motherScript = this.motherScript;
        if (!this.faceLeft)
        {
            spawned.GetComponent<SteadyBeetCon>().AboutFace();
        }
    }

    public bool faceLeft = true;

    private EncounterTriggerScript motherScript;

    public Transform mySpawn;

    public int myWave;
}
