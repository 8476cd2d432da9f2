using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// An explosion set off by the level rather than by a beetle's own attack: a burst car, a red
/// mushroom, a detonating ball, a crushed block. It blasts everything it touches outward from its
/// centre for as long as it lives, crediting the hits to causer (null when nobody set it off).
/// Cars, dirt and roads take their own damage when they meet it.
/// </summary>
public class EnviroExplosionScript : MonoBehaviour {

	public float myLifespan = 0.5f;
	public int forceGrade = 1;
	public float hitForce = 1000;
	public SteadyBeetCon causer;

	private List<Transform> hitList = new List<Transform>();

	void OnEnable () {
		StartCoroutine("BeginLife");
	}

	void OnTriggerEnter2D(Collider2D col){
		if(!hitList.Contains(col.transform.root) && col.gameObject.layer != SkullptorScript.LAYER_FEELER) {
			Transform theRoot = col.transform.root;
			Vector2 blastDirection = BlastDirection(theRoot);
			if(theRoot.GetComponent<SteadyBeetCon>() != null) {
				SteadyBeetCon victim = theRoot.GetComponent<SteadyBeetCon>();
				// Blocked just as an attacker's explosion is: stance 2, sticking friction, pup 8
				// or explosion immunity stop it, and a non-sticking blocker spends a barrier charge.
				if(victim.currentStance != SteadyBeetCon.STANCE_BRACING && !victim.stickingFriction && victim.currentPup != PowerupScript.PUP_BARRIER && !victim.explosionImmunity) {
					hitList.Add(theRoot);
					victim.ApplyAttack(3, forceGrade, 2f, 0f, blastDirection, causer, false);
				}
				else if(!victim.stickingFriction) {
					victim.barrierCharges--;
				}
			}
			else if(theRoot.GetComponent<Rigidbody2D>() != null) {
				hitList.Add(theRoot);
				theRoot.GetComponent<Rigidbody2D>().AddForce(blastDirection * hitForce);
			}
		}
	}

	/// <summary>
	/// From the blast's centre to the thing hit; straight up for something at the very centre.
	/// </summary>
	Vector2 BlastDirection(Transform hit) {
		Vector2 away = (Vector2)(hit.position - transform.position);
		if(away.sqrMagnitude == 0f) {
			return Vector2.up;
		}
		return away.normalized;
	}

	IEnumerator BeginLife()
	{
		yield return new WaitForSeconds(myLifespan);
		Destroy(gameObject);
	}
}
