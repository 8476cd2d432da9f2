/*
 * Trigger zone that lets the roamer dodge or strike a nearby human beetle: each physics step it
 * tries a dash away, and if none happens asks RoamerControl to prepare an attack.
 */
using UnityEngine;

public class RoamerDangerZoneScript : MonoBehaviour
{
	private RoamerControl myBrain;

	private void Start()
	{
		myBrain = base.transform.root.GetComponent<RoamerControl>();
	}

	private void OnTriggerStay2D(Collider2D col)
	{
		SteadyBeetCon intruder = col.transform.root.GetComponent<SteadyBeetCon>();
		// Acts only on non-CPU beetles with no terrain in between, while dashing is allowed and no
		// attack is pending.
		if (intruder != null && myBrain.myScript.dashOK && !myBrain.preparingAttack && !Physics2D.Linecast(base.transform.position, col.transform.root.position, (1 << SkullptorScript.LAYER_MISC_TERRAIN) | (1 << SkullptorScript.LAYER_GROUND) | (1 << SkullptorScript.LAYER_HAZARD) | (1 << SkullptorScript.LAYER_WALL)) && !intruder.cpuEnemy)
		{
			bool dashed = false;
			// Horizontal offsets beyond 1 unit win over vertical ones; inside that band on both
			// axes no dash is tried and the attack follows.
			if (col.transform.position.x < base.transform.position.x - 1f)
			{
				dashed = myBrain.Dash(new Vector2(1f, 0f));
			}
			else if (col.transform.position.x > base.transform.position.x + 1f)
			{
				dashed = myBrain.Dash(new Vector2(-1f, 0f));
			}
			else if (col.transform.position.y > base.transform.position.y + 1f)
			{
				dashed = myBrain.Dash(new Vector2(0f, -1f));
			}
			else if (col.transform.position.y < base.transform.position.y - 1f)
			{
				dashed = myBrain.Dash(new Vector2(0f, 1f));
			}
			if (!dashed && !myBrain.preparingAttack)
			{
				myBrain.PrepareToAttack(intruder);
			}
		}
	}
}
