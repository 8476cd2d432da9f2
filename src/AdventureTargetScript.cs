/*
 * Ends the level once: the first object with a SteadyBeetCon at its root to enter this trigger
 * calls Victory with nextLevel.
 */
using UnityEngine;

public class AdventureTargetScript : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D col)
    {
        if (col.transform.root.GetComponent<SteadyBeetCon>() != null && !this.areaReached)
        {
            this.areaReached = true;
            SkullptorScript.theSkullptor.Victory(this.nextLevel);
        }
    }

    private bool areaReached;

    public int nextLevel;
}
