/*
 * Trigger zone that makes an airborne blaster bot dash away from nearby player beetles. A dash
 * needs the bot's feet off the ground, dashOK on its controller, a beetle that is not a CPU enemy,
 * and no collider on the masked layers between the zone and that beetle's root.
 */
using UnityEngine;

public class BlasterDangerZoneScript : MonoBehaviour
{
    BlasterControl myBrain;

    private void Start()
    {
        myBrain = transform.root.GetComponent<BlasterControl>();
    }

    void OnTriggerStay2D(Collider2D col)
	{
        if (!myBrain.myScript.feetOnGround)
        {
            SteadyBeetCon beetle = col.transform.root.GetComponent<SteadyBeetCon>();
            if (beetle != null)
            {
                if (myBrain.myScript.dashOK)
                {
                    if (!Physics2D.Linecast(transform.position, col.transform.root.position, 665600 + 14336))
                    {
                        if (!beetle.cpuEnemy)
                        {
                            // Horizontal offsets beyond one unit are checked before vertical ones.
                            // A beetle at (-2,+2) relative to the zone therefore gives a rightward
                            // dash of (1,0). Within one unit on both axes no dash is made.
                            if (col.transform.position.x < transform.position.x - 1)
                            {
                                myBrain.Dash(new Vector2(1, 0));
                            }
                            else if (col.transform.position.x > transform.position.x + 1)
                            {
                                myBrain.Dash(new Vector2(-1, 0));
                            }
                            else if (col.transform.position.y > transform.position.y + 1)
                            {
                                myBrain.Dash(new Vector2(0, -1));
                            }
                            else if (col.transform.position.y < transform.position.y - 1)
                            {
								myBrain.Dash(new Vector2(0, 1));
							}
						}
					}
				}
			}
		}
	}
}
