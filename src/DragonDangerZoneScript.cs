/*
 * Trigger zone that makes a dragon bot dash toward a nearby player beetle. A dash needs dashOK, no
 * dragon breath in progress, firefly mode off, a clear line on the masked layers from the zone to
 * the beetle's root, and a beetle that is not a CPU enemy.
 */
using UnityEngine;

public class DragonDangerZoneScript : MonoBehaviour
{
    DragonControl myBrain;

    private void Start()
    {
        myBrain = transform.root.GetComponent<DragonControl>();
    }

    void OnTriggerStay2D(Collider2D col)
	{
        SteadyBeetCon beetle = col.transform.root.GetComponent<SteadyBeetCon>();
        if (beetle != null)
        {
            if (myBrain.myScript.dashOK)
            {
                if (!myBrain.dragonBreathing)
                {
                    if (!myBrain.fireflyMode)
                    {
                        if (!Physics2D.Linecast(transform.position, col.transform.root.position, 665600 + 14336))
                        {
                            if (!beetle.cpuEnemy)
                            {
                                // Horizontal offsets over one unit take priority over vertical
                                // ones, and the dash points toward the beetle: a beetle at (-2,0)
                                // relative to the zone gives (-1,0). Within one unit on both axes
                                // no dash happens.
                                if (col.transform.position.x < transform.position.x - 1)
                                {
                                    myBrain.Dash(new Vector2(-1, 0));
                                }
                                else if (col.transform.position.x > transform.position.x + 1)
                                {
                                    myBrain.Dash(new Vector2(1, 0));
                                }
                                else if (col.transform.position.y > transform.position.y + 1)
                                {
                                    myBrain.Dash(new Vector2(0, 1));
                                }
                                else if (col.transform.position.y < transform.position.y - 1)
                                {
                                    myBrain.Dash(new Vector2(0, -1));
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
