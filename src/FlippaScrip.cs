using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Trigger on a beetle's flipper: knocks over enemy beetles or bounces off bouncy items, grounds
/// the beetle on landing, and ends a flip that has stalled in place.
/// </summary>
public class FlippaScrip : MonoBehaviour
{
	private SteadyBeetCon bossScript; // Who do I belong to?
	public bool isBackflip = true; // Am I a front or a back flipper?
	private bool flipHitting; // can I flip a beetle?
	private bool timingFlipstuck; // am I currently timing the seconds until flipstuck checking?

	void Awake()
	{
		// The owner is looked up on the root object, so this flipper must sit somewhere under a
		// beetle that carries SteadyBeetCon.
		bossScript = transform.root.gameObject.GetComponent<SteadyBeetCon>();
	}

	void OnEnable()
	{
		flipHitting = false; // No flipping when I'm newly enabled.
		StopTimingFlipstuck(); // time to restart the seconds until flip stuck checking.
	}

	/// <summary>
	/// Holds flipHitting true for 0.1 s, so repeated trigger entries in that window cannot start a
	/// second enemy flip.
	/// </summary>
	IEnumerator Cooler() // flip enemy by setting this boolean true for a while.
	{
		flipHitting = true;
		yield return new WaitForSeconds (0.1f);
		flipHitting = false;
	}

	void OnTriggerEnter2D (Collider2D col) // flip certain objects with the flip.
	{
		// Every new contact restarts the stuck check, so a flip is only ended after 0.3 s with no
		// new contacts.
		StopTimingFlipstuck();
		StartCoroutine("FlipstuckTimer");

		// Objects on layer 23 are skipped even when their root is a beetle, and no beetle is hit
		// while the cooldown is running.
		if (col.transform.root.gameObject.GetComponent<SteadyBeetCon>() != null && col.gameObject.layer != SkullptorScript.LAYER_FEELER && flipHitting == false) // if it's a kickable beetle
		{
			StartCoroutine(Cooler());
			SteadyBeetCon enemyScript = col.transform.root.gameObject.GetComponent<SteadyBeetCon>();

			// Stances 12 and 15 cannot be flipped, and a victim already in flipVicts is not
			// flipped twice.
			if (!bossScript.flipVicts.Contains (enemyScript) && bossScript.stickingFriction != true && enemyScript.currentStance != SteadyBeetCon.STANCE_COMET && enemyScript.currentStance != SteadyBeetCon.STANCE_HOOK) 
				// make certain their isn't already a flip victim being flippen
			{
				bossScript.Fliptem (enemyScript); // kickback enemy

				// The bonus grows with each chained flip (0.05 per back flip, 0.1 per front flip),
				// so three back flips give a speed of 0.75 + 0.15 = 0.9.
				float attackVelocity = 0.75f + bossScript.flipBonus; // dont forget any accumulated flip bonus
				int damageAmount = bossScript.flipPower;

				// The damage and speed cut only applies while health is above zero, so a resistant
				// beetle at zero health still takes the full hit.
				if (enemyScript.flipResist == true && enemyScript.healthPercent > 0) // if they are flip resistant and not dying,
				{
					damageAmount = 0; // no damage for you
					attackVelocity *= 0.1f; // much weaker kickback speed.
				}

				if (isBackflip == true) // for back flips
				{
					enemyScript.ApplyAttack(1, damageAmount, attackVelocity, 0, new Vector2(bossScript.theOrienter, 1), bossScript, true); // attack applies pulldown effect
					bossScript.Flip(bossScript.flipPower, false, false, bossScript.standardForceMultiplier + bossScript.flipBonus);
					bossScript.flipBonus += 0.05f; // key in for successful chained flips
				} 
				else // for front flips
				{
					// Front flips launch with 1.25 times the speed, so 0.75 becomes about 0.94
					// when there is no bonus.
					enemyScript.ApplyAttack(0, damageAmount, attackVelocity * 1.25f, 0, new Vector2(bossScript.theOrienter, -1), bossScript, true); // attack applies launch effect
					bossScript.Flip(bossScript.flipPower, true, true, bossScript.standardForceMultiplier + bossScript.flipBonus);
					bossScript.flipBonus += 0.1f; // key in for successful chained flips
				}
			}
		} 
		else if (col.transform.root.GetComponent<FlipBounceScript>()) // if it's a bouncy item/food/whatever
		{
			if (isBackflip == true) // for back flips
			{
				// A bouncy object adds its own flipBonus both to this bounce and to the running
				// chain bonus.
				bossScript.Flip(bossScript.flipPower, false, false, bossScript.standardForceMultiplier + bossScript.flipBonus + col.transform.root.GetComponent<FlipBounceScript>().flipBonus);
				bossScript.flipBonus += 0.05f + col.transform.root.GetComponent<FlipBounceScript>().flipBonus;
			} 
			else // for front flips
			{
				bossScript.Flip(bossScript.flipPower, true, true, bossScript.standardForceMultiplier + bossScript.flipBonus + col.transform.root.GetComponent<FlipBounceScript>().flipBonus);
				bossScript.flipBonus += 0.1f + col.transform.root.GetComponent<FlipBounceScript>().flipBonus;
			}

			if (col.transform.root.GetComponent<FruitScript>()) // fruit animations play
			{
				col.transform.root.GetComponent<Animator>().SetTrigger("Bounce");		
			} 
			else 
			{
				if (col.transform.root.GetComponent<MushroomScript>()) // mushroom animations play
				{
					col.transform.root.GetComponent<Animator>().SetTrigger("HitTop");		
				}
			}
		}
	}


	void OnTriggerStay2D (Collider2D col) // ground the beetle after flipping
	{
		// The stuck timer is only restarted when it is not already running, so a steady contact
		// does not keep resetting it every physics step.
		if (timingFlipstuck == false)
		{
			StopTimingFlipstuck();
			StartCoroutine("FlipstuckTimer");
		}

		if (col.gameObject.layer == SkullptorScript.LAYER_GROUND || col.gameObject.layer == SkullptorScript.LAYER_HAZARD || col.gameObject.layer == SkullptorScript.LAYER_MISC_TERRAIN)
		{
			if (col.transform.root.GetComponent<FlipBounceScript>() == null) 
			{
				// Landing only counts if ground on layers 13, 14 or 17 is found within 0.25 units
				// of a point half a unit below the root, so touching a wall with the flipper alone
				// does not land the beetle.
				if(Physics2D.OverlapCircle(transform.root.position + new Vector3(0f, -0.5f, 0f), 0.25f, (1 << 13) | (1 << 14) | (1 << 17)))
				{
					bossScript.Landing(bossScript.GetComponent<Rigidbody2D>().velocity.y);
				}
			}
		}
	}

	private void StopTimingFlipstuck()
	{
		timingFlipstuck = false;
		StopCoroutine("FlipstuckTimer");
	}

	IEnumerator FlipstuckTimer() // if the flip isn't interacting with anything for a long time, edge case
	{
		// The start position is taken once; moving 0.2 units or more from it ends the check
		// without stopping the flip.
		Vector2 myPos = transform.position;
		bool trackDist = true;
		float timer = 0f;
		timingFlipstuck = true;

		while (trackDist == true && timer < 0.3f) // hold on for about 1/3 of a second
		{
			if (bossScript.currentStance == SteadyBeetCon.STANCE_FLIP_DOWN || bossScript.currentStance == SteadyBeetCon.STANCE_FLIP_UP) // if still flipping
			{
				if (Vector2.Distance(myPos, transform.position) < 0.2f) // and if NOT moving
				{
					if (bossScript.wispd == false) // and NOT being blown away by wind
					{
						bool blowFound = false; // check for wind under your butt
						// Time on an idle wind volume, or with no wind under the beetle, counts
						// toward being stuck; a blowing volume pauses the count, and active wind
						// pushing the beetle resets it.
						foreach (Collider2D windCol in Physics2D.OverlapPointAll (transform.position, 1 << 18)) // "Wind" layer
						{
							WindScript windScript = windCol.GetComponent<WindScript>();
							if (windScript != null)
							{
								if (windScript.blowing == false) // wind not blowing, keep your butt up in the air, no timer update
								{
									break;
								}
								else // there is wind, sit and wait for flipstuck timer to end
								{
									blowFound = true;
									break;
								}
							}
						}
						
						if (blowFound == false) // wind not found, start timer
						{
							timer += Time.deltaTime;
						}
					}
					else // if you are being blown by wind, no timer update
					{
						timer = 0f;
					}


				} 
				else // you ain't trapped motherfucker, because you moved
				{
					trackDist = false; // flip can continue
				}
			} 
			else // you ain't trapped motherfucker, because you ain't flipping anymore
			{
				trackDist = false; // flip was successful
			}

			yield return null;
		}

		// trackDist only stays true when 0.3 s built up while the beetle was still in stance 10 or
		// 11 and had not moved.
		if (trackDist == true) // if you are flipping and stuck
		{
			bossScript.StopFlip();
			Debug.Log("Flip unstuck");
		}

		timingFlipstuck = false;
	}
}
