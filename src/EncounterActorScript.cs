using Rewired;
using UnityEngine;

/// <summary>
/// Counts toward its encounter from Start until it is destroyed.
/// </summary>
public class EncounterActorScript : MonoBehaviour
{
    public EncounterTriggerScript motherScript;

    private void Start()
    {
        this.motherScript.AdjustActorCount(1);
    }

    private void OnDestroy()
    {
        // Decrements on any destruction, including being removed out of bounds.
        this.motherScript.AdjustActorCount(-1);
    }
}
