/*
 * Runs a one-time, wave-based encounter that starts when a collider whose root has SteadyBeetCon
 * enters the trigger. Each wave activates the spawners tagged with the current wave number. A
 * running actor count at or below zero advances the wave. Passing numberOfWaves ends the
 * encounter.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EncounterTriggerScript : MonoBehaviour
{
    public int numberOfWaves;

    public EncounterSpawnerScript[] encounterSpawn;

    private int remainingActors;
    /// <summary>
    /// Starts at 1, so with numberOfWaves 2 the third NextWave call ends the encounter.
    /// </summary>
    private int currentWave = 1;
    private bool encounterTriggered = false;

    public bool triggerLevelEnd;
    public bool triggerCamera;

    public int nextLevel;

    public Vector3 cameraNewTarget;
    public float cameraMoveTime;

    private void OnTriggerEnter2D (Collider2D col)
    {
        if (col.transform.root.GetComponent <SteadyBeetCon>() != null)
        {
            if (!encounterTriggered)
            {
                // Set first so later entries cannot restart the encounter while the camera wait is
                // pending.
                encounterTriggered = true;

                if (!SkullptorScript.theSkullptor.theCamera.cameraMoving)
                {
                    NextWave();
                } else
                {
                    StartCoroutine(WaitForCamera());
                }
            }
        }
    }

    private IEnumerator WaitForCamera ()
    {
        // Checks once per frame until the camera stops.
        while (SkullptorScript.theSkullptor.theCamera.cameraMoving)
        {
            yield return null;
        }

        NextWave();
    }

    public void AdjustActorCount (int adjustment)
    {
        remainingActors = remainingActors + adjustment;

        if (remainingActors <= 0)
        {
            currentWave++;
            NextWave();
        }
    }

    private void NextWave ()
    {
        Debug.Log("New Wave.");
        if (currentWave > numberOfWaves)
        {
            EndEncounter();
        } else
        {
            for (int i = 0; i < encounterSpawn.Length; i++)
            {
                if (encounterSpawn[i].myWave == currentWave)
                {
                    encounterSpawn[i].SpawnMySpawn();
                }
            }
        }
    }

    private void EndEncounter ()
    {
        // triggerLevelEnd wins if both flags are set; with neither, ending does nothing.
        if (triggerLevelEnd)
        {
            SkullptorScript.theSkullptor.Victory(nextLevel);
        } else if (triggerCamera)
        {
            SkullptorScript.theSkullptor.theCamera.CameraManager(cameraNewTarget, cameraMoveTime);
        }
    }
}
