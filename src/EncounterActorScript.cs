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
        // Decrements on destruction while the scene is loaded, including being removed out of bounds.
        if (this.motherScript == null || !this.gameObject.scene.isLoaded)
        {
            return;
        }
        this.motherScript.AdjustActorCount(-1);
    }
}
