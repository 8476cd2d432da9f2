/*
 * Turns a box-shaped acid pool into a hazard: beetles inside its trigger keep getting an acid
 * status, and every 1.5 seconds cars overlapping its area on the hazard layer take one damage.
 */
using System.Collections.Generic;
using UnityEngine;

public class AcidPoolScript : MonoBehaviour
{
    int enviroLayerCheck = 1 << SkullptorScript.LAYER_HAZARD;
    private Vector2 bottomLeft;
    // Top right corner
    private Vector2 topRight;
    int toHitLayermask;


    void Start()
    {
        // The corners are taken once from the collider bounds at Start, so the damage area does
        // not follow the pool if it moves later.
        bottomLeft = new Vector2(this.transform.position.x - (GetComponent<BoxCollider2D>().bounds.extents.x), this.transform.position.y - (GetComponent<BoxCollider2D>().bounds.extents.y));
        topRight = new Vector2(this.transform.position.x + (GetComponent<BoxCollider2D>().bounds.extents.x), this.transform.position.y + (GetComponent<BoxCollider2D>().bounds.extents.y));
        InvokeRepeating("ObjectDamageTick", 1.5f, 1.5f);
    }

    private void OnTriggerStay2D(Collider2D col)
    {
        if (col.transform.root.GetComponent<SteadyBeetCon>())
        {
            // Re-applied on every physics step the beetle stays inside, with a random 6 to 12
            // duration credited to the beetle's own lastAttacker.
            col.transform.root.GetComponent<SteadyBeetCon>().SetStatusAcid(Random.Range(6f, 12f), col.transform.root.GetComponent<SteadyBeetCon>().lastAttacker);
        }
    }

    void ObjectDamageTick()
    {
        List<Transform> toHitList = new List<Transform>();
        Collider2D[] objects = Physics2D.OverlapAreaAll(bottomLeft, topRight, enviroLayerCheck);
        foreach (Collider2D found in objects)
        {
            // Tracking roots means a car with several colliders in the area takes only one damage
            // per tick.
            if (!toHitList.Contains(found.transform.root))
            {
                toHitList.Add(found.transform.root);
                if (found.transform.root.GetComponent<CarScript>())
                {
                    found.transform.root.GetComponent<CarScript>().TakeDamage(1);
                }
            }
        }
    }
}
