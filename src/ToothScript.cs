/*
 * A throwable tooth that can start pinned in place; a non-powerup bug, bugsplosion or hazard
 * entering its trigger frees it to fall under physics. On hitting a beetle it either takes that
 * beetle as its thrower (when not thrown) or, when it was thrown by another beetle on a different
 * layer, applies a throw attack if the impact is fast enough. Every contact with a beetle also
 * deals a small chomp attack, which chompedBeets limits to one per beetle every half second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ToothScript : ThrowableScript {
	private List<SteadyBeetCon> chompedBeets = new List<SteadyBeetCon>();
	public bool startStuck;
	private bool isStuck;
	public bool normal;

    void Awake() {
		if (startStuck) {
			GetComponent<Rigidbody2D>().isKinematic = true;
			isStuck = true;
		}
		GetComponent<Animator>().SetBool("Normal", normal);
    }

    void OnTriggerEnter2D(Collider2D col) {
		if (isStuck) {
			if (col.gameObject.layer == SkullptorScript.LAYER_BUG || col.gameObject.layer == SkullptorScript.LAYER_BUGSPLOSION || col.gameObject.layer == SkullptorScript.LAYER_HAZARD) {
				if (!col.GetComponent<PowerupScript> ()) {
					isStuck = false;
					GetComponent<Rigidbody2D> ().isKinematic = false;
				}
			}
		}
	}

	void OnCollisionEnter2D(Collision2D col) {
		Transform hitThing = col.collider.transform.root;
		if (hitThing.GetComponent<SteadyBeetCon>() != null) {
			if (thrown) {
				// A thrown tooth never damages its own thrower.
				if (hitThing.GetComponent<SteadyBeetCon>() != thrower) {
					SteadyBeetCon hitBeet = hitThing.GetComponent<SteadyBeetCon>();
					float throwForce = 1f;
					if (hitBeet.gameObject.layer != launcherLayer) {
						// Impacts with a relative speed below 0.5 deal no throw attack, though the
						// chomp below still applies.
						if (col.relativeVelocity.magnitude >= 0.5f) {
							int hitPart = 1;
							// A relative velocity with y of -0.25 or less counts as a hit on part
							// 0 with double force; for example, (0, -1) gives hitPart 0 and
							// throwForce 2, while (1, 0) keeps part 1 and force 1.
							if (col.relativeVelocity.y <= -0.25f) {
								hitPart = 0;
								throwForce = 2f;
							}
							if (hitBeet.currentStance == SteadyBeetCon.STANCE_BRACING) {
								// A bracing beetle takes no throw attack; instead the tooth's
								// velocity is reversed and doubled.
								GetComponent<Rigidbody2D>().velocity *= -2;
							} else {
								hitBeet.ApplyAttack(hitPart, 3, throwForce, col.relativeVelocity.magnitude, GetComponent<Rigidbody2D>().velocity, thrower, false);
							}
						}
					}
				}
			} else {
				// A tooth that has not been thrown records the touching beetle as its thrower.
				thrower = hitThing.GetComponent<SteadyBeetCon>();
			}
			SharpTooth(col, hitThing.GetComponent<SteadyBeetCon>());
		}
	}
	void OnCollisionStay2D(Collision2D col) {
		Transform hitThing = col.transform.root;
		if (hitThing.GetComponent<SteadyBeetCon>()) {
			SharpTooth(col, hitThing.GetComponent<SteadyBeetCon>());
		}
	}

	void SharpTooth(Collision2D col, SteadyBeetCon hitBeet) {
		if (!chompedBeets.Contains(hitBeet)) {
			StartCoroutine(ChompCooler(hitBeet));
			// Beetles holding the rock powerup take no chomp damage, but they still start the
			// cooldown.
			if (hitBeet.currentPup != PowerupScript.PUP_ROCK) {
				Vector2 attackAngle = col.relativeVelocity.normalized;
				hitBeet.ApplyAttack(1, 1, 1f, 1f, attackAngle, hitBeet.lastAttacker, false);
			}
		}
	}

	/// <summary>
	/// Adds the beetle, then removes it after 0.5 seconds; in between, the Contains check in
	/// SharpTooth blocks repeat chomps, including the ones OnCollisionStay2D would deal on every
	/// physics step.
	/// </summary>
	IEnumerator ChompCooler(SteadyBeetCon chomped) {
		chompedBeets.Add(chomped);
		yield return new WaitForSeconds(0.5f);
		chompedBeets.Remove(chomped);
	}


	public void BreakTooth() {
			Destroy (gameObject);
	}
}
