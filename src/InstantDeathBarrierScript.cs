/*
 * Kills beetles that touch this barrier and deletes corpses and hazards that touch it. Any
 * HadoScript object that stays in its trigger is also deleted. Only the top and bottom flags are
 * read: top adds a sky death for player and bot beetles, and bottom spares balloons.
 */
using UnityEngine;

public class InstantDeathBarrierScript : MonoBehaviour
{
	public bool topBarrier;

	public bool bottomBarrier;

	public bool leftBarrier;

	public bool rightBarrier;

	private void OnCollisionEnter2D(Collision2D col)
	{
		// Objects on the bugsplosion layer pass through with no effect.
		if (col.gameObject.layer == SkullptorScript.LAYER_BUGSPLOSION)
		{
			return;
		}
		if (col.collider.transform.root.GetComponent<SteadyBeetCon>() != null)
		{
			SteadyBeetCon beetle = col.collider.transform.root.GetComponent<SteadyBeetCon>();
			// In adventure matches a controlled CPU enemy is not killed here; only its footstep
			// and wing-hum invokes are cancelled.
			if (beetle.cpuEnemy && beetle.inControl && SkullptorScript.theSkullptor.matchType == SkullptorScript.MATCHTYPE_ADVENTURE)
			{
				beetle.CancelInvoke("Footsteps");
				beetle.CancelInvoke("WingHum");
				return;
			}
			beetle.OffscreenDeath();
			beetle.DeathNow(true, false, 3);
			// A sky death is counted only on a top barrier, and only for beetles carrying player
			// input or a bot script.
			if (topBarrier && (beetle.GetComponent<PlayerInputScript>() != null || beetle.GetComponent<BeetBotScript>() != null))
			{
				SkullptorScript.theSkullptor.statSkyDeaths++;
			}
		}
		else if (col.collider.GetComponent<CorpseScript>() != null)
		{
			Object.Destroy(col.collider.gameObject);
		}
		else if (col.gameObject.layer == SkullptorScript.LAYER_HAZARD && (!bottomBarrier || !col.gameObject.GetComponent<BalloonScript>()))
		{
			Object.Destroy(col.gameObject);
		}
	}

	private void OnTriggerStay2D(Collider2D col)
	{
		if (col.gameObject.GetComponent<HadoScript>() != null)
		{
			Object.Destroy(col.gameObject);
		}
	}
}
