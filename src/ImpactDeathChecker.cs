/*
 * Kills the root beetle when it hits a ground or wall collider at or above its deadly velocity,
 * provided it is squishable, has a last attacker and isn't using the rock powerup; the death is
 * counted in stats only for player-driven or bot-driven beetles.
 */
using UnityEngine;

public class ImpactDeathChecker : MonoBehaviour
{
	SteadyBeetCon bossScript;
	float deathPoint;

	void Awake /* constants */ () 
	{
		bossScript = transform.root.GetComponent<SteadyBeetCon>();
		// The threshold is read once here, so later changes to deadlyVelocity don't affect this
		// checker.
		deathPoint = bossScript.deadlyVelocity;
	}

	void OnCollisionEnter2D(Collision2D col)
	{
		if (Mathf.Abs(col.relativeVelocity.magnitude) >= deathPoint) 
		{
			if (col.collider.gameObject.layer == SkullptorScript.LAYER_GROUND || col.collider.gameObject.layer == SkullptorScript.LAYER_WALL) 
			{
				if (bossScript.squishable == true && bossScript.lastAttacker != null &&
				    bossScript.currentPup != PowerupScript.PUP_ROCK) 
				{
					if (bossScript.GetComponent <PlayerInputScript> () != null ||
					    bossScript.GetComponent <BeetBotScript> () != null) 
					{
						SkullptorScript.theSkullptor.statImpactDeaths += 1;
						SkullptorScript.theSkullptor.mawUnlockProg += 1;
					}
					bossScript.DeathNow (true, true, 2);
					Destroy (bossScript.gameObject);
				}
			}
		}
	}
}
