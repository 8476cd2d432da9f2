/*
 * Blast that destroys itself myLifespan seconds after each enable and hits each root object at
 * most once. A SteadyBeetCon root gets ApplyAttack along blastDrection, with x mirrored by
 * myOrient, unless it is bracing, sticking, holding the barrier powerup or immune to explosions.
 * In those cases a beetle that is not sticking loses a barrier charge. Other roots with a
 * Rigidbody2D are pushed with 1000 times that direction.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ExplosionScript : MonoBehaviour {

	public float myLifespan;
	public int forceGrade;
	public int myOrient;
	public Vector2 blastDrection;
	public SteadyBeetCon bossScript;
	public float hitForce = 1000;

	private List<Transform> hitList = new List<Transform>();

	void OnEnable () {
		StartCoroutine("BeginLife");
	}

	void OnTriggerEnter2D(Collider2D col){
		if(!hitList.Contains(col.transform.root) && col.gameObject.layer != SkullptorScript.LAYER_FEELER) {
			Transform theRoot = col.transform.root;
			if(theRoot.GetComponent<SteadyBeetCon>() != null) {
				SteadyBeetCon enemyBeet = theRoot.GetComponent<SteadyBeetCon>();
				if(enemyBeet.currentStance != SteadyBeetCon.STANCE_BRACING && !enemyBeet.stickingFriction && enemyBeet.currentPup != PowerupScript.PUP_BARRIER && !enemyBeet.explosionImmunity) {
					hitList.Add(col.transform.root);
					enemyBeet.ApplyAttack(3, forceGrade, 2f, 0f, new Vector2(blastDrection.x * myOrient, blastDrection.y), bossScript, false);
				}
				else {
					// Blocked beetles are not added to hitList, so each new trigger entry costs
					// them another charge.
					if(!enemyBeet.stickingFriction) {
						enemyBeet.barrierCharges--;
					}

				}
			}
			else if(theRoot.GetComponent<Rigidbody2D>() != null) {
				hitList.Add(col.transform.root);
				Debug.Log("Hit a decoration or something!");
				theRoot.GetComponent<Rigidbody2D>().AddForce(new Vector2(blastDrection.x * myOrient, blastDrection.y) * 1000);
			}
		}
	}

	IEnumerator BeginLife()
	{
		yield return new WaitForSeconds(myLifespan);
		Destroy(gameObject);
	}
}
